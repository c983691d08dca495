/*
 * Base for cashbox screens that collect payment details through native prompts and pickers.
 * Subclasses supply the handlers: prompt results return through the On...Action methods. Picker
 * selections from the title-based overloads reach OnSelectedActionEnd, which looks up the chosen
 * index in GetPickerItems and passes that value to OnNumberSelectedAction. An index of -1 opens
 * the phone number prompt instead, and its result goes to OnAddMobileAction.
 */
using Core.Server;
using UnityEngine;
using System;

namespace UI.Cashbox
{
    public abstract class BaseCashbox : MonoBehaviour
    {
        protected SessionData session = SessionData.Instance;

        /// <summary>
        /// The card number and cardholder handlers do nothing by default, so only subclasses that
        /// show those prompts need to override them.
        /// </summary>
        virtual public void OnEnterCardNumberAction(string value, string button)
        {
            
        }

        virtual public void OnEnterCardholderAction(string value, string button)
        {
            
        }

        abstract public void OnAddMobileAction(string value, string button);

        abstract public void OnEnterSumAction(string value, string button);
        
        abstract public void OnNumberSelectedAction(string value);

        abstract public string[] GetPickerItems();


        abstract public void TogglePaymentType(PaymentType type);

        protected void ShowPhoneNumber()
        {
            // The entered value and the pressed button go to OnAddMobileAction; the prompt uses
            // the pattern x (xxx) xxx-xxxx.
            NativeDialogs.Instance.ShowPromptMessageBox(
                string.Empty,
                Constants.CashboxAddMobileMessage,
                string.Empty,
                new[] { Constants.DialogOkayButton, Constants.DialogCancelButton },
                false,
                OnAddMobileAction,
                "x (xxx) xxx-xxxx",
                true,
                true);
        }

        protected void ShowCardNumber(Action<string, string> onClickAction)
        {
            // Unlike the other prompts, the caller passes in the result handler.
            NativeDialogs.Instance.ShowPromptMessageBox(
                string.Empty,
                Constants.CashboxAddCardNumber,
                string.Empty,
                new[] { Constants.DialogOkayButton, Constants.DialogCancelButton },
                false,
                onClickAction,
                "xxxx xxxx xxxx xxxx",
                true,
                true);
        }

        protected void ShowSumPopup(string message)
        {
            NativeDialogs.Instance.ShowPromptMessageBox(
                string.Empty,
                message,
                string.Empty,
                new[] { Constants.DialogOkayButton, Constants.DialogCancelButton },
                false,
                OnEnterSumAction,
                string.Empty,
                true,
                true);
        }

        protected void ShowCardholderPopup(string name)
        {
            // The prompt is prefilled with the given name.
            NativeDialogs.Instance.ShowPromptMessageBox(
                string.Empty,
                Constants.CashboxCsrdholderName,
                name,
                new[] { Constants.DialogOkayButton, Constants.DialogCancelButton },
                false,
                OnEnterCardholderAction,
                string.Empty,
                false,
                true);
        }

        protected void ShowPicker(string[] items, int selectedItem, Action<long> onOk)
        {
            // The picker rect is half the screen width wide and centred horizontally, with its top
            // and height both Screen.width/14. Integer division happens before the float
            // conversion, so a width of 1080 gives 540 by 77 at (270, 77). A negative selected
            // index is shown as 0.
            float width = Screen.width/2;
            float height = Screen.width/14;
            var rect = new Rect((Screen.width - width)/2, height, width, height);

            NativePicker.Instance.ShowSimplePicker(
                rect,
                items,
                selectedItem > -1 ? selectedItem : 0,
                Constants.DialogTitleLbl,
                Constants.DialogCancelButton,
                Constants.DialogOkayButton,
                null,
                onOk,
                OnCanceledAction);
        }

        protected void ShowPicker(string[] items, int selectedItem, string title, string addButton)
        {
            float width = Screen.width/2;
            float height = Screen.width/14;
            var rect = new Rect((Screen.width - width)/2, height, width, height);

            // Unlike the onOk overload, this one sends the index through OnSelectedAction, so the
            // -1 and lookup rules below apply.
            NativePicker.Instance.ShowSimplePicker(
                rect,
                items,
                selectedItem > -1 ? selectedItem : 0,
                title,
                Constants.DialogCancelButton,
                Constants.DialogOkayButton,
                addButton,
                OnSelectedAction,
                OnCanceledAction);
        }

        protected void ShowNumberPicker(string[] items, int selectedItem, string title, string addButton)
        {
            float width = Screen.width / 2;
            float height = Screen.width / 14;
            var rect = new Rect((Screen.width - width) / 2, height, width, height);

            // Rewrites items in place with StringUtil.FormatMobile, so the caller's array holds
            // the formatted strings afterwards. The selection handler reads GetPickerItems, not
            // this array.
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = StringUtil.FormatMobile(items[i]);
            }

            NativePicker.Instance.ShowSimplePicker(
                rect,
                items,
                selectedItem > -1 ? selectedItem : 0,
                title,
                Constants.DialogCancelButton,
                Constants.DialogOkayButton,
                addButton,
                OnSelectedAction,
                OnCanceledAction);
        }

        private void OnSelectedAction(long index)
        {
            OnSelectedActionEnd(index);
        }

        private void OnSelectedActionEnd(long index)
        {
            // -1 opens the phone prompt instead of indexing the list; any other index must be
            // within the array that GetPickerItems returns here.
            if (index == -1)
            {
                ShowPhoneNumber();
                return;
            }

            var value = GetPickerItems()[index];

            OnNumberSelectedAction(value);
        }

        protected void OnCanceledAction()
        {
            LogUtil.D("CashInController: [OnPickerCanceledAction]");
        }

        protected void OnSelectPaymentType(string name)
        {
            // name must match a PaymentType member exactly; Enum.Parse throws otherwise, and
            // TogglePaymentType is not reached.
            var type = (PaymentType) Enum.Parse(typeof (PaymentType), name);

            TogglePaymentType(type);
        }
    }
}
