/*
 * Runs the deposit screen for three payment tabs: card, QIWI and mobile. Each tab keeps its own
 * entry in the sumIndexes, otherSums and numbers arrays, indexed by (int)PaymentType.
 * TogglePaymentType builds a tab from these arrays and from the sums that SaveOtherSum stored in
 * the session. ToggleSum, OnEnterSumActionEnd and the number picker callbacks then change the
 * tab's selection. OnConfirmPayment sends a card or mobile request; its callbacks re-enable the
 * apply button, save the paid sum and rebuild the tab.
 */
using System;
using System.Collections.Generic;
using Core.Server.http.impl;
using Core.Server.Request;
using Core.Server.Response;
using Core.Server.Response.Cashier;
using UnityEngine;
using UnitySlot;

namespace UI.Cashbox
{
    /// <summary>
    /// Uses the session, the picker and the sum popup from BaseCashbox, and overrides the callbacks
    /// those dialogs report back through.
    /// </summary>
    public class CashInController : BaseCashbox
    {
        /// <summary>
        /// Toggle positions below this value show preset amounts, and higher positions stand for
        /// the custom sum. For example, a sumIndex of 2 reads GetDefaultSums()[2], while a sumIndex
        /// of 5 reads otherSums for the tab.
        /// </summary>
        private const int DefaultSumsCount = 5;

        /// <summary>
        /// Its integer value is the slot read in every per-tab array here and in
        /// session.TempOtherBillingSum and session.TempIndexBillingSum.
        /// </summary>
        private PaymentType currentPaymentType;

        /// <summary>
        /// Indexed by (int)PaymentType, so the order must match the enum.
        /// </summary>
        public UIToggle[] PaymentTypeToggles;
        /// <summary>
        /// The custom toggle is reached both as Length - 1 and as index DefaultSumsCount, so the
        /// array is expected to hold exactly DefaultSumsCount + 1 toggles.
        /// </summary>
        public UIToggle[] sumsToggles;

        /// <summary>
        /// GetDefaultSums picks one of these six arrays by tab and session.IsUSD, and
        /// TogglePaymentType reads indexes 0 to 4, so each array needs at least five entries.
        /// </summary>
        public int[] defaultSumsCreditCardUSD;
        public int[] defaultSumsCreditCardRUB;
        public int[] defaultSumsQiwiUSD;
        public int[] defaultSumsQiwiRUB;
        public int[] defaultSumsMobileUSD;
        public int[] defaultSumsMobileRUB;

        public GameObject cardNumberLabel;
        public GameObject phoneNumberLabel;
        /// <summary>
        /// Shows the chosen number: card values raw, phone values passed through
        /// StringUtil.FormatMobile.
        /// </summary>
        public UILabel numberInput;

        /// <summary>
        /// The card path opens the payment link returned by the server through this controller.
        /// </summary>
        public OpenUrlController paymentUrl;

        /// <summary>
        /// Turned off when a payment starts so it cannot be sent twice; the success, failure and
        /// error handlers turn it back on.
        /// </summary>
        public BoxCollider applyCollider;

        /// <summary>
        /// The selected toggle position for each tab. The starting value 1 selects the second
        /// preset until the session or the user sets another one.
        /// </summary>
        private int[] sumIndexes = {1, 1, 1};
        /// <summary>
        /// The custom sum for each tab; 0 means none has been entered yet.
        /// </summary>
        private int[] otherSums = new int[3];
        /// <summary>
        /// The selected card or phone for each tab; an empty entry makes TogglePaymentType look up
        /// a default.
        /// </summary>
        private string[] numbers = new string[3];

        /// <summary>
        /// Paired with the RemoveListener in OnDestroy, so the handler lives as long as this
        /// component.
        /// </summary>
        private void Start()
        {
            EventMessenger.Instance.AddListener<int>("cashIn_bonusPopupClosed", OnBonusPopupClosed);
        }

        /// <summary>
        /// Opens the tab that OnDestroy saved in the session the last time the screen closed.
        /// </summary>
        public void Init()
        {
            TogglePaymentType(session.CashierInPaymentType);
        }

        /// <summary>
        /// The toggle's name must be its position written in digits; Convert.ToInt16 throws on any
        /// other text.
        /// </summary>
        public void OnSelectDefaultSum(string name)
        {
            ToggleSum(Convert.ToInt16(name));
        }

        /// <summary>
        /// The card tab always shows the picker, because GetPickerItems adds the new-card entry.
        /// The phone tab asks for a number when none is saved, and otherwise shows a picker with an
        /// add button. IndexOf returns -1 when the current number is not in the list.
        /// </summary>
        public void OnSelectNumber()
        {
            string[] items = GetPickerItems();
            string title = IsCreditCard() ? Constants.DialogTitleLbl : Constants.DialogMobileTitleLbl;
            string fieldButton = IsCreditCard() ? null : Constants.DialogAddButton;

            int index = (int) currentPaymentType;
            string selectedNumber = numbers[index];
            if (IsCreditCard())
                ShowPicker(items, Array.IndexOf(items, selectedNumber), title, fieldButton);
            else
                if (items.Length == 0)
                ShowPhoneNumber();
            else
                ShowNumberPicker(items, Array.IndexOf(items, selectedNumber), title, fieldButton);
        }

        /// <summary>
        /// Reads the tab's number and sum, then sends the request for the card or mobile flow. The
        /// apply button stays off until a callback turns it back on.
        /// </summary>
        public void OnConfirmPayment()
        {
            // A guest who must register is sent to registration, and no payment is sent.
            if (session.ShowRegisterPopup)
            {
                session.RegistrationPopupType = RegistrationType.Billing;
                PopupManager.Open("RegistrationPopup");
                return;
            }
            int index = (int) currentPaymentType;
            string number = numbers[index];

            // Stops before the button is disabled, so the user can pick a number and try again.
            if (string.IsNullOrEmpty(number))
            {
                PhoneUtils.ShowToast(Constants.CashboxSelectMobileErrorMessage, true);
                LogUtil.D(Constants.CashboxSelectMobileErrorMessage);
                return;
            }

            int sumIndex = sumIndexes[index];
            // Uses the same rule as OnVisaPaymentResponse. For example, sumIndex 3 gives the
            // fourth preset, and sumIndex 5 gives otherSums[index].
            int sum = sumIndex < DefaultSumsCount ? GetDefaultSums()[sumIndex] : otherSums[index];

            CashierSettingData cashierSettins = GetCashierSettings();

            applyCollider.enabled = false;
            PopupManager.OpenSystemPopup();

            if (IsCreditCard())
            {
                // The new-card entry is sent as a null Card; any other value is sent as the saved
                // card.
                var request = new CashierPayCardRequest(cashierSettins.Action)
                {
                    Card = numbers[index].Equals(Constants.CashboxNewCard) ? null : numbers[index],
                    Currency = cashierSettins.DepositRange.Currency,
                    Sum = sum,
                };

                // A non-empty link is opened, and its result arrives through OnVisaPaymentResponse
                // or OnVisaPaymentFailed. An empty link is handled directly as a completed
                // rebilling.
                ServerHelper.SendRequest<CashierPayResponse>(request, response =>
                {
                    var url = response.Link;

                    if (!string.IsNullOrEmpty(url))
                    {
                        var openUrlController = paymentUrl.GetComponent<OpenUrlController>();
                        openUrlController.url = url;
                        openUrlController.callback = OnVisaPaymentResponse;
                        openUrlController.failedCallback = OnVisaPaymentFailed;
                        openUrlController.OpenUrl();
                        PopupManager.CloseSystemPopup();
                    }
                    else
                    {
                        OnVisaPaymentResponse("re_bill_visa_ok");
                    }
                    session.IsCashInDep = true;
                }, error =>
                {
                    // On failure, the cashier settings are loaded again so the tab is rebuilt with
                    // fresh limits before the button is enabled.
                    ShowError(error, request.GetType().Name);
                    PopupManager.OpenSystemPopup();
                    ServerHelper.GetCashierSettings(GetPaymentTypeAbbr(), () =>
                    {
                        RefreshPaymentTypeTab();
                        applyCollider.enabled = true;
                        PopupManager.CloseSystemPopup();
                    });
                });
            }
            else
            {
                // SaveNumber comes from session.HasMobile, so the request shows whether the number
                // is already stored in the session.
                var request = new CashierPayMobileRequest(cashierSettins.Action)
                {
                    Number = StringUtil.ShortMobile(number),
                    Sum = sum,
                    SaveNumber = session.HasMobile(number),
                    Currency = cashierSettins.DepositRange.Currency
                };
                ServerHelper.SendRequest<CashierPayResponse>(request, response =>
                {
                    // These refresh calls run in the background; the dialogs below do not wait for
                    // them.
                    ServerHelper.GetBonuses(
                            () =>
                            {
                                ServerHelper.GetUserInfo(() =>
                                {
                                    TopBar.Instance.Refresh(true);
                                });
                                ServerHelper.CashierFullHistory(1, () =>
                                {
                                    NotificationCenter.Instance.CancelWelcomeNotif();
                                });
                            });
                    // GetCashInPhoneNumber prefers this confirmed number the next time the tab has
                    // no number set.
                    session.SetConfirmedPaymentTypeNumber(currentPaymentType, number);

                    if (currentPaymentType.Equals(PaymentType.Mobile))
                    {
                        SaveOtherSum(PaymentType.Mobile, sum);
                        var buttons = new[] {Constants.DialogSmsDirectoryButton, Constants.DialogCloseButton};
                        NativeDialogs.Instance.ShowMessageBox(Constants.TitleSuccess, Constants.MobileBillingSuccessMessage, buttons, false, button =>
                        {
                            PopupManager.CloseSystemPopup();
                            if (button.Equals(Constants.DialogSmsDirectoryButton))
                            {
                                PhoneUtils.OpenSmsDirectory();
                            }
                        });
                    }
                    else
                    {
                        // The QIWI popup reads the sum and phone from session.PaymentDetails, so
                        // they are set before it opens.
                        session.PaymentDetails = new PaymentDetails {Sum = sum, PhoneNumber = number};
                        SaveOtherSum(PaymentType.QIWI, sum);
                        PopupManager.CloseSystemPopup();
                        PopupManager.Open("QiwiPopup");
                    }

                    // Runs after SaveOtherSum so the rebuilt tab shows the sum that was just paid.
                    RefreshPaymentTypeTab();
                    session.IsCashInDep = true;
                    applyCollider.enabled = true;
                }, error =>
                {
                    ShowError(error, request.GetType().Name);
                    PopupManager.CloseSystemPopup();
                    applyCollider.enabled = true;
                });
            }
        }

        /// <summary>
        /// With no validation details, one generic error dialog is shown. Otherwise one dialog is
        /// shown and logged for each validation message.
        /// </summary>
        private void ShowError(ErrorData error, string requestType)
        {
            if (error.ValidationErrDesc == null)
            {
                NativeDialogs.Instance.ShowMessageBox(Constants.TitleError, Constants.ServerError, new[] {Constants.DialogOkayButton}, false, button =>
                {
                });
            }
            else
            {
                foreach (ErrorDescription description in error.ValidationErrDesc.Values)
                {
                    LogUtil.W(this, string.Format("[{0}] Error message: [{1}]", requestType, description.Message));
                    NativeDialogs.Instance.ShowMessageBox(Constants.TitleError, description.Message, new[] {Constants.DialogOkayButton}, false, button =>
                    {
                    });
                }
            }
        }

        /// <summary>
        /// Makes paymentType the current tab, restores its selected sum, fills the toggle labels
        /// and number field, and turns on its tab toggle.
        /// </summary>
        public override void TogglePaymentType(PaymentType paymentType)
        {
            currentPaymentType = paymentType;
            int index = (int) currentPaymentType;

            int[] defaultSums = GetDefaultSums();

            // A saved custom sum comes first and selects the last toggle. A saved preset index
            // comes next, and -1 means there is none, so the current value is kept.
            if (session.TempOtherBillingSum[index] != 0)
                sumIndexes[index] = sumsToggles.Length - 1;
            else if (session.TempIndexBillingSum[index] != -1)
            {
                sumIndexes[index] = session.TempIndexBillingSum[index];
            }

            for (int order = 0; order < sumsToggles.Length; order++)
            {
                var sumToggle = sumsToggles[order];
                // Only the matching toggle is set here; no other toggle is turned off in this
                // loop.
                if (order == sumIndexes[index])
                {
                    sumToggle.value = true;
                }
                var label = sumToggle.transform.FindChild("Label").GetComponent<UILabel>();

                if (order < DefaultSumsCount)
                {
                    int sum = defaultSums[order];
                    label.text = "+" + StringUtil.FormatMoney(sum, true);
                }
                else
                {
                    // If no custom sum is held yet, the session's saved one is copied in. For
                    // example, a saved 750 sets otherSums to 750 and the label to "+750" in
                    // FormatMoney form; with neither, the label shows the another-sum text.
                    int sum = otherSums[index];
                    if (sum == 0 && session.TempOtherBillingSum[index] != 0)
                    {
                        sum = session.TempOtherBillingSum[index];
                        otherSums[index] = sum;
                    }
                    string otherSum = "+" + StringUtil.FormatMoney(sum, true);
                    label.text = sum > 0 ? otherSum : Constants.CashboxAnotherSum;
                }
            }

            cardNumberLabel.SetActive(IsCreditCard());
            phoneNumberLabel.SetActive(!IsCreditCard());

            // Only an empty slot is filled, so a number chosen earlier stays when the user
            // switches tabs.
            if (string.IsNullOrEmpty(numbers[index]))
            {
                if (IsCreditCard())
                {
                    numbers[index] = GetCashInCardNumber(paymentType);
                    numberInput.text = GetCashInCardNumber(paymentType);
                }
                else
                {
                    numbers[index] = GetCashInPhoneNumber(paymentType);
                    numberInput.text = GetCashInPhoneNumber(paymentType);
                }
            }
            else
                numberInput.text = IsCreditCard() ? numbers[index] : StringUtil.FormatMobile(numbers[index]);

            UIToggle toggle = PaymentTypeToggles[(int) paymentType];
            toggle.value = true;
        }

        /// <summary>
        /// Choosing a preset stores its position at once. Choosing the custom toggle only opens the
        /// entry popup with the deposit limits; the position is stored later, by
        /// OnEnterSumActionEnd, once the amount is accepted.
        /// </summary>
        private void ToggleSum(int index)
        {
            int paymentTypeIndex = (int) currentPaymentType;

            if (index < DefaultSumsCount)
            {
                sumIndexes[paymentTypeIndex] = index;
            }
            else
            {
                var cashierSetting = GetCashierSettings();
                LogUtil.D("CashInController: [ToggleSum] min => " + cashierSetting.DepositRange.Min + " max => " + cashierSetting.DepositRange.Max);
                string message = string.Format(Constants.CashboxEnterOtherSumMessage,
                        cashierSetting.DepositRange.Min,
                        cashierSetting.DepositRange.Max);
                LogUtil.D("CashInController: [ToggleSum] message => " + message);
                ShowSumPopup(message);
            }
        }

        /// <summary>
        /// Returns the inspector array itself, not a copy. For a tab value not handled by the
        /// switch, it returns five zeros.
        /// </summary>
        private int[] GetDefaultSums()
        {
            int[] defaultSums = new int[DefaultSumsCount];
            switch (currentPaymentType)
            {
                case PaymentType.CreditCard:
                    defaultSums = session.IsUSD ? defaultSumsCreditCardUSD : defaultSumsCreditCardRUB;
                    break;
                case PaymentType.QIWI:
                    defaultSums = session.IsUSD ? defaultSumsQiwiUSD : defaultSumsQiwiRUB;
                    break;
                case PaymentType.Mobile:
                    defaultSums = session.IsUSD ? defaultSumsMobileUSD : defaultSumsMobileRUB;
                    break;
            }
            return defaultSums;
        }

        /// <summary>
        /// Gives the key used for both the session's cashier settings and the GetCashierSettings
        /// server call.
        /// </summary>
        private string GetPaymentTypeAbbr()
        {
            return IsCreditCard() ? "cc" : (currentPaymentType.Equals(PaymentType.QIWI) ? "qiwi" : "mk");
        }

        private CashierSettingData GetCashierSettings()
        {
            return session.CashierSettingsDictionary[GetPaymentTypeAbbr()];
        }

        public override void OnEnterSumAction(string value, string button)
        {
            OnEnterSumActionEnd(value, button);
        }

        /// <summary>
        /// Cancel reselects the previously stored toggle. Otherwise the text is checked against the
        /// deposit range: with a range of 100 to 15000, "50" shows a toast and reopens the popup,
        /// while "500" becomes the custom sum. Text that does not parse becomes 0 and is checked
        /// the same way.
        /// </summary>
        private void OnEnterSumActionEnd(string value, string button)
        {
            LogUtil.D("CashInController: [OnEnterOtherSumAction] value => " + value + " button => " + button);
            int index = (int) currentPaymentType;

            if (button.Equals(Constants.DialogCancelButton))
            {
                int sumIndex = sumIndexes[index];
                sumsToggles[sumIndex].value = true;
            }
            else
            {
                int sum = 0;
                int.TryParse(value, out sum);

                var cashierSetting = GetCashierSettings();
                if (sum < cashierSetting.DepositRange.Min || sum > cashierSetting.DepositRange.Max)
                {
                    PhoneUtils.ShowToast(Constants.CashboxInputSumErrorMessage, true);
                    string message = string.Format(Constants.CashboxEnterOtherSumMessage, cashierSetting.DepositRange.Min, cashierSetting.DepositRange.Max);
                    ShowSumPopup(message);
                    return;
                }

                // The custom toggle is the last one, as in TogglePaymentType.
                int customSumIndex = sumsToggles.Length - 1;
                sumIndexes[index] = customSumIndex;
                otherSums[index] = sum;

                var label = sumsToggles[customSumIndex].transform.FindChild("Label").GetComponent<UILabel>();
                label.text = "+" + StringUtil.FormatMoney(sum, true);
            }
        }

        private bool IsCreditCard()
        {
            return currentPaymentType.Equals(PaymentType.CreditCard);
        }

        /// <summary>
        /// For cards, the new-card entry is added to the list from session.RebillCards when it is
        /// missing, and the list is then copied into an array. For phones, the session's array is
        /// copied.
        /// </summary>
        public override string[] GetPickerItems()
        {
            string[] numbers;
            if (IsCreditCard())
            {
                List<string> rebillCards = session.RebillCards;
                if (!rebillCards.Contains(Constants.CashboxNewCard))
                {
                    rebillCards.Add(Constants.CashboxNewCard);
                }
                numbers = rebillCards.ToArray();
            }
            else
            {
                var cloningList = new List<string>(session.Mobiles);
                numbers = cloningList.ToArray();
            }
            return numbers;
        }

        /// <summary>
        /// Stores the raw value; the field shows it raw only when the tab index is 0, and otherwise
        /// formats it as a phone number.
        /// </summary>
        public override void OnNumberSelectedAction(string value)
        {
            int index = (int) currentPaymentType;
            numbers[index] = value;
            numberInput.text = ((int) currentPaymentType == 0) ? value : StringUtil.FormatMobile(value);
        }

        public override void OnAddMobileAction(string value, string button)
        {
            OnAddMobileActionEnd(value, button);
        }

        /// <summary>
        /// Only the OK button is handled. An empty result from FormatMobile counts as invalid input
        /// and reopens the entry prompt; a valid number is saved to the session and selected.
        /// </summary>
        private void OnAddMobileActionEnd(string value, string button)
        {
            if (button.Equals(Constants.DialogOkayButton))
            {
                string formattedValue = StringUtil.FormatMobile(value);

                if (string.IsNullOrEmpty(formattedValue))
                {
                    PhoneUtils.ShowToast(Constants.PhoneFieldError, true);
                    ShowPhoneNumber();
                }
                else
                {
                    session.AddMobile(formattedValue);
                    int index = (int) currentPaymentType;
                    numbers[index] = formattedValue;
                    numberInput.text = StringUtil.FormatMobile(formattedValue);
                }
            }
        }

        /// <summary>
        /// Handles the result string from the payment page or the rebilling shortcut. It recomputes
        /// the sum the same way OnConfirmPayment does, shows the matching dialog, and always
        /// re-enables the button and closes the system popup.
        /// </summary>
        private void OnVisaPaymentResponse(string response)
        {
            int index = (int) currentPaymentType;
            int sumIndex = sumIndexes[index];
            int sum = sumIndex < DefaultSumsCount ? GetDefaultSums()[sumIndex] : otherSums[index];

            if ("bill_visa_ok".Equals(response))
            {
                LogUtil.I(this, "Successfull Visa payment.");
                // Only a first-time card payment records the confirmed card; the new-card entry is
                // recorded as null.
                session.SetConfirmedPaymentTypeNumber(currentPaymentType, numbers[index].Equals(Constants.CashboxNewCard) ? null : numbers[index]);
                NativeDialogs.Instance.ShowMessageBox(Constants.TitleSuccess, Constants.VisaBillingSuccessMessage, new[] {Constants.DialogOkayButton}, true, button =>
                {
                    UpdateUserData();
                });
                SaveOtherSum(PaymentType.CreditCard, sum);
            }
            else if ("re_bill_visa_ok".Equals(response))
            {
                LogUtil.I(this, "Successfull Visa rebilling payment.");
                NativeDialogs.Instance.ShowMessageBox(Constants.TitleSuccess, Constants.VisaReBillingSuccessMessage, new[] {Constants.DialogOkayButton}, true, button =>
                {
                    UpdateUserData();
                });
                SaveOtherSum(PaymentType.CreditCard, sum);
            }
            else if ("bill_visa_fail".Equals(response))
            {
                LogUtil.W(this, "Failed Visa payment.");
                NativeDialogs.Instance.ShowMessageBox(Constants.TitleError, Constants.VisaBillingFailureMessage, new[] {Constants.DialogOkayButton}, true, button =>
                {
                });
            }
            else if ("pressedNavClose".Equals(response))
            {
                // Closing the page is only logged; no dialog is shown.
                LogUtil.W(this, string.Format("Back button clicked. Response [{0}]", response));
            }
            else
            {
                LogUtil.W(this, string.Format("Unexpected error. Response [{0}]", response));
                NativeDialogs.Instance.ShowMessageBox(Constants.TitleError, Constants.UnexpectedServerResponse, new[] {Constants.DialogOkayButton}, true, button =>
                {
                });
            }

            applyCollider.enabled = true;
            PopupManager.CloseSystemPopup();
        }

        /// <summary>
        /// A sum equal to a preset clears the saved custom sum and stores the preset's position
        /// under the current tab; any other sum is saved as the custom sum with index -1. For
        /// example, with presets {100, 200, 500, 1000, 2000}, 500 stores index 2, while 750 stores
        /// 750.
        /// </summary>
        private void SaveOtherSum(PaymentType type, int sum)
        {
            int[] defaultSums = GetDefaultSums();
            for (int t = 0; t < defaultSums.Length; t++)
            {
                if (sum == defaultSums[t])
                {
                    session.TempOtherBillingSum[(int) type] = 0;
                    session.TempIndexBillingSum[(int) currentPaymentType] = t;
                    return;
                }
            }
            session.TempOtherBillingSum[(int) type] = sum;
            session.TempIndexBillingSum[(int) type] = -1;
        }

        /// <summary>
        /// Only the button is re-enabled; no dialog is shown.
        /// </summary>
        private void OnVisaPaymentFailed()
        {
            applyCollider.enabled = true;
        }

        /// <summary>
        /// Each server call starts only after the previous one completes. The last step refreshes
        /// the top bar and the tab, then closes the system popup opened at the start.
        /// </summary>
        private void UpdateUserData()
        {
            PopupManager.OpenSystemPopup();
            ServerHelper.GetBalance(() =>
            {
                ServerHelper.GetCashierSettings(GetPaymentTypeAbbr(), () =>
                {
                    ServerHelper.GetBonuses(() =>
                    {
                        ServerHelper.GetUserInfo(() =>
                        {
                            ServerHelper.CashierFullHistory(1, () =>
                            {
                                NotificationCenter.Instance.CancelWelcomeNotif();
                                TopBar.Instance.Refresh(true);
                                RefreshPaymentTypeTab();
                                PopupManager.CloseSystemPopup();
                            });
                        });
                    });
                });
            });
        }

        private void RefreshPaymentTypeTab()
        {
            TogglePaymentType(currentPaymentType);
        }

        /// <summary>
        /// Saves the open tab for Init and drops the event subscription.
        /// </summary>
        private void OnDestroy()
        {
            session.CashierInPaymentType = currentPaymentType;
            EventMessenger.Instance.RemoveListener<int>("cashIn_bonusPopupClosed", OnBonusPopupClosed);
        }

        /// <summary>
        /// Applies the bonus amount to every tab. It switches currentPaymentType for each tab
        /// because GetDefaultSums and GetCashierSettings read it, so every tab needs loaded cashier
        /// settings. The selected tab is restored afterwards.
        /// </summary>
        private void OnBonusPopupClosed(int sum)
        {
            var selectedTab = currentPaymentType;
            foreach (PaymentType paymentType in Enum.GetValues(typeof(PaymentType)))
            {
                currentPaymentType = paymentType;
                // A preset that matches the sum is selected directly; otherwise the sum is capped
                // at the deposit maximum.
                int sumIndex = FindSumIndex(sum);
                if (sumIndex == -1)
                {
                    int customSum = (int)GetCashierSettings().DepositRange.Max;
                    sumIndex = DefaultSumsCount;
                    // If the maximum is itself a preset, that preset is selected. Otherwise the
                    // capped sum becomes the custom sum: with presets up to 2000 and a maximum of
                    // 15000, 3000 stays 3000 and 20000 becomes 15000.
                    if (FindSumIndex(customSum) != -1)
                    {
                        sumIndex = FindSumIndex(customSum);
                    }
                    else
                    {
                        otherSums[(int) paymentType] = sum > customSum ? customSum : sum;
                        // All tabs share the same custom toggle label, so after the loop it is
                        // set again from the selected tab's custom sum.
                        var label = sumsToggles[sumIndex].transform.FindChild("Label").GetComponent<UILabel>();
                        label.text = "+" + StringUtil.FormatMoney(otherSums[(int) paymentType], true);
                    }
                }

                sumIndexes[(int)paymentType] = sumIndex;
            }

            currentPaymentType = selectedTab;
            // 0 means the selected tab has no custom sum, so the label falls back to the
            // another-sum text.
            int selectedOtherSum = otherSums[(int) currentPaymentType];
            var customLabel = sumsToggles[DefaultSumsCount].transform.FindChild("Label").GetComponent<UILabel>();
            customLabel.text = selectedOtherSum > 0 ? "+" + StringUtil.FormatMoney(selectedOtherSum, true) : Constants.CashboxAnotherSum;
            // Selects the toggle stored for the current tab once the loop has set sumIndexes.
            sumsToggles[sumIndexes[(int) currentPaymentType]].value = true;

        }

        /// <summary>
        /// Returns the first preset position equal to sum in the current tab's presets, or -1 if
        /// none matches. The five-element array is replaced by the result of GetDefaultSums before
        /// it is read.
        /// </summary>
        public int FindSumIndex(int sum)
        {
            int index = -1;
            int[] defaultSums = new int[5];
            defaultSums = GetDefaultSums();

            for (int t = 0; t < defaultSums.Length; t++)
            {
                if (defaultSums[t] == sum)
                {
                    index = t;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// With no saved mobiles, it returns an empty string even if a confirmed number exists.
        /// Otherwise it returns the confirmed number, or if there is none, the last saved mobile,
        /// formatted.
        /// </summary>
        private string GetCashInPhoneNumber(PaymentType paymentType)
        {
            string phoneNumber = string.Empty;
            string[] mobiles = session.Mobiles;
            if (mobiles.Length > 0)
            {
                if (!string.IsNullOrEmpty(session.GetConfirmedPaymentTypeNumber(paymentType)))
                {
                    phoneNumber = StringUtil.FormatMobile(session.GetConfirmedPaymentTypeNumber(paymentType));
                }
                else
                {
                    phoneNumber = StringUtil.FormatMobile(mobiles[mobiles.Length - 1]);
                }
            }
            return phoneNumber;
        }

        /// <summary>
        /// With no rebill cards, it returns the new-card entry. Otherwise it returns the confirmed
        /// card, or if there is none, the last saved card.
        /// </summary>
        private string GetCashInCardNumber(PaymentType paymentType)
        {
            string cardNumber = Constants.CashboxNewCard;
            string[] rebillCards = session.RebillCards.ToArray();
            if (rebillCards.Length > 0)
            {
                if (!string.IsNullOrEmpty(session.GetConfirmedPaymentTypeNumber(paymentType)))
                {
                    cardNumber = session.GetConfirmedPaymentTypeNumber(paymentType);
                }
                else
                {
                    cardNumber = rebillCards[rebillCards.Length - 1];
                }
            }
            return cardNumber;
        }
    }
}
