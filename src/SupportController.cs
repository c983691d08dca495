/*
 * Collects a name, a subject and a message for a support request and sends them to the server.
 * Start fills the subject popup and disables the inputs, so editing goes through native prompts
 * and a native picker whose callbacks validate the text and write it back. Send routes users
 * flagged by ShowRegisterPopup to the registration popup. Otherwise it checks both fields, looks
 * up the full title for the chosen short subject, and calls ServerHelper with success and failure
 * callbacks that manage the system popup.
 */
using System;
using System.Collections.Generic;
using Core.Server;
using UnitySlot;
using UnityEngine;



public class SupportController : MonoBehaviour {

    public UIPopupList SubjectsPopup;
    public Transform NameInputTransform;
    public Transform MessageInputTransform;
    public UILabel CurrentSubject;

    private UIInput nameInput;
    private UIInput messageInput;
    private SessionData session = SessionData.Instance;
    /// <summary>
    /// Maps each short subject shown to the user to the full title sent with the request; Send
    /// looks up CurrentSubject.text here.
    /// </summary>
    private Dictionary<String, String> subjects = new Dictionary<string, string>();
    /// <summary>
    /// Holds the same short subjects in the same order for the native picker, which returns an
    /// index into this array.
    /// </summary>
    private String[] subjectsArray = new String[2];
    private String userName;

    // Use this for initialization
    void Start () {
// ReSharper disable once StringLiteralTypo
        subjects.Add(Constants.SupportShortSubject1, "Вопрос администрации сайта");
// ReSharper disable once StringLiteralTypo
        subjects.Add(Constants.SupportShortSubject2, "Вопрос технической службе поддержки");
        SubjectsPopup.items = new List<string>(subjects.Keys);
        SubjectsPopup.value = SubjectsPopup.items[0];
        LogUtil.D(this, String.Format("Current subject: [{0}]", CurrentSubject.text));
        messageInput = MessageInputTransform.GetComponent<UIInput>();
        nameInput = NameInputTransform.GetComponent<UIInput>();
        userName = !String.IsNullOrEmpty(session.FirstName) ? session.FirstName : String.Empty;
        nameInput.value = userName;
        // The inputs are disabled, so text only arrives through the native dialogs opened by
        // OnInputName and OnInputMessage.
        SubjectsPopup.enabled = false;
        nameInput.enabled = false;
        messageInput.enabled = false;
        subjectsArray[0] = Constants.SupportShortSubject1;
        subjectsArray[1] = Constants.SupportShortSubject2;
    }
    public void NameSubmit() {}

    public void OnInputName() {
        //необходимо использовать нативный поп-ап для возможности ввода многострочного текста
        NativeDialogs.Instance.ShowPromptMessageBox(
            String.Empty,
            Constants.NativeInputNameHeader,
            nameInput.value,
            new[] { Constants.DialogOkayButton, Constants.DialogCancelButton },
            false,
            OnNameOK,
            String.Empty,
            false,
            true);
    }

    void OnNameOK(string value, string button)
    {
        OnNameOKEnd(value, button);
    }

    private void OnNameOKEnd(string value, string button)
    {
        if (button.Equals(Constants.DialogOkayButton))
        {
            // A blank or whitespace-only name shows an error toast and reopens the prompt, while
            // Cancel leaves the field unchanged.
            if (value.Trim() == String.Empty)
            {
                PhoneUtils.ShowToast(Constants.SupportNameFieldError, true);
                OnInputName();
            }
            else
            {
                PopupManager.CloseSystemPopup();
                nameInput.value = value;
            }
        }
    }

    public void OnSubjectPicker() {
        
        // Screen.width/2 is integer division before the float conversion, so a width of 1081 gives
        // 540. The rect is centred horizontally and placed one popup height from the top.
        float popupWidth = Screen.width/2;
        float popupHeight = Screen.width/14;
        var position = new Rect((Screen.width - popupWidth) / 2f, popupHeight, popupWidth, popupHeight);

        var currentIndex = Array.IndexOf(subjectsArray, CurrentSubject.text);

        // If the current label is not one of the short subjects, the picker starts on the first
        // one.
        NativePicker.Instance.ShowSimplePicker(position, subjectsArray, currentIndex > -1 ? currentIndex : 0, Constants.SupportSubjectField, Constants.DialogCancelButton, Constants.DialogOkayButton, null, OnSelectAction, OnCancelAction);
    }

    private void OnSelectAction(long index) {
        OnSelectActionEnd(index);
    }

    private void OnSelectActionEnd(long index) {
        
        SubjectsPopup.value = subjectsArray[index];
        
        LogUtil.D(this, String.Format("Current subject: [{0}]", CurrentSubject.text));
        
    }

    protected void OnCancelAction() {
    }

    public void MessageSubmit() {
    }

    public void OnInputMessage() {
        NativeDialogs.Instance.ShowPromptMessageBox(
            String.Empty,
            Constants.SupportMessageField,
            messageInput.value,
            new[] { Constants.DialogOkayButton, Constants.DialogCancelButton },
            false,
            OnMessageOK,
            String.Empty,
            false,
            true);
    }

    void OnMessageOK(string value, string button)
    {
        OnMessageOKEnd(value, button);
    }

    private void OnMessageOKEnd(string value, string button)
    {
        if (button.Equals(Constants.DialogOkayButton))
        {
            // The trimmed text needs at least 11 characters, so "  short msg  " (9 after trimming)
            // is rejected and the prompt reopens.
            if (value.Trim() == String.Empty || value.Trim().Length < 11)
            {
                PhoneUtils.ShowToast(Constants.SupportMessageFieldError, true);
                OnInputMessage();
            }
            else
            {
                messageInput.value = value;
            }
        }
    }

    public void Send() {
        if (session.ShowRegisterPopup)
        {
            session.RegistrationPopupType = RegistrationType.Support;
            PopupManager.Open("RegistrationPopup");
            return;
        }

        if (!CheckFields()) return;

        // This throws KeyNotFoundException if the label does not show one of the dictionary's
        // short subjects.
        var title = subjects[CurrentSubject.text];
        var email = session.UserData.Profile.UserContact.Email;
        // string.Replace matches text literally, so this swaps the two-character sequence
        // backslash-s, not whitespace in general.
        var message = messageInput.value.Replace(@"\s"," ");      
        var name = nameInput.value.Replace(@"\s", " ");

        PopupManager.OpenSystemPopup();
        
        ServerHelper.SendSupportRequest(name, email, title, message, () =>
        {
            // The system popup is opened again before the success dialog, and OK in that dialog
            // closes every popup through OnClickAction.
            PopupManager.OpenSystemPopup();
            NativeDialogs.Instance.ShowMessageBox(Constants.SupportSuccessTitle, Constants.SupportSuccessMessage, new[] { Constants.DialogOkayButton }, false, OnClickAction);
        },
        () =>
        {
            PopupManager.CloseSystemPopup();
            PhoneUtils.ShowToast(Constants.ServerError, true);
        });
    }

    private void OnClickAction (string s) {
        PopupManager.CloseAllPopups ();
    }

    private bool CheckFields() {
        var answer = true;

        UISprite background;

        // Both checks always run, so both fields can be marked at once. Here the untrimmed length
        // must be at least 10, while the prompt requires 11 trimmed characters.
        if (String.IsNullOrEmpty(messageInput.value) || (messageInput.value != null && messageInput.value.Length < 10)) {
            PhoneUtils.ShowToast(Constants.SupportMessageFieldError, true);
            background = MessageInputTransform.FindChild("Background").gameObject.GetComponent<UISprite>();
            background.spriteName = "textfields_anketa_bad";
            answer = false;
        }

        if (String.IsNullOrEmpty(nameInput.value)) {
            PhoneUtils.ShowToast(Constants.SupportNameFieldError, true);
            background = NameInputTransform.FindChild("Background").gameObject.GetComponent<UISprite>();
            background.spriteName = "textfields_anketa_bad";
            answer = false;
        }
        return answer;
    }


}
