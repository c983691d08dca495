/*
 * Backs a popup that asks the user for an email address. Start picks title and body localization
 * keys by the session's RegistrationPopupType. The email field is not edited directly; it is
 * filled from the platform email chooser through onReceivedEmail or by OnClickActionEnd.
 * ContinueRegistration validates the address and sends a change-email request. On success it
 * refreshes the top bar and broadcasts the new address to any listener. If the address already
 * exists or a parameter is invalid, the address is kept in the session and the password restore
 * popup is opened for it.
 */
using Core.Server;
using Core.Server.Response.User;
using UnityEngine;
using UnitySlot;

public class RegistrationPopupController : BaseController
{
    public UIInput EmailInput;
    public UILocalize TitleLocalize;
    public UILocalize MainTextLocalize;

    // Use this for initialization
    void Start()
    {
        // Disabled so the value is set only by code, through onReceivedEmail or OnClickActionEnd.
        EmailInput.enabled = false;
        // A type not listed here leaves the keys as they were set on the components.
        switch (session.RegistrationPopupType)
        {
            case RegistrationType.Billing:
                TitleLocalize.key = "popup_registration_title";
                MainTextLocalize.key = "popup_registration_text";
                break;
            case RegistrationType.Support:
                TitleLocalize.key = "popup_registration_title";
                MainTextLocalize.key = "popup_registration_support_text";
                break;
            case RegistrationType.Settings:
                TitleLocalize.key = "popup_registration_title";
                MainTextLocalize.key = "popup_registration_settings_text";
                break;
        }
    }

    public void ContinueRegistration()
    {
        // An address that fails validation sends nothing; it is logged and shows the default error
        // toast.
        if (StringUtil.ValidateEmail(EmailInput.value))
        {
            PopupManager.OpenSystemPopup();
            ServerHelper.ChangeEmail(EmailInput.value, () =>
                                                                             {
                                                                                 // The top bar is refreshed before the broadcast so
                                                                                 // listeners see the updated user data on screen.
                                                                                 TopBar.Instance.Refresh(false);
                                                                                 PopupManager.CloseSystemPopup();

                                                                                 // For send broadcast that popup closed.
                                                                                 if(EventMessenger.Instance.IsEventExist("settigsPopup_changeEmail"))
                                                                                 {
                                                                                     EventMessenger.Instance.Broadcast("settigsPopup_changeEmail", EmailInput.value);
                                                                                 }
                                                                             },
                                                                             error =>{
                                                                                         PopupManager.CloseSystemPopup();
                                                                                         // Error codes are checked in order; any other error
                                                                                         // only shows the default error toast.
                                                                                         if (error.ContainCode("validation__data_exists"))
                                                                                         {
                                                                                             // TempUserEmail is the address the password restore
                                                                                             // popup shows and sends a reset for.
                                                                                             session.TempUserEmail = EmailInput.value;
                                                                                             PopupManager.Open("PasswordRestorePopup");
                                                                                         } else if (error.ContainCode("validation__invalid_param"))
                                                                                         {
                                                                                             // For an invalid parameter an incorrect-password
                                                                                             // toast is shown, and all popups, this one included,
                                                                                             // close before the restore popup opens.
                                                                                             session.TempUserEmail = EmailInput.value;
                                                                                             PhoneUtils.ShowToast(Constants.IncorrectPassword);
                                                                                             PopupManager.CloseAllPopups();
                                                                                             PopupManager.Open("PasswordRestorePopup");
                                                                                         } else
                                                                                         {
                                                                                             PhoneUtils.ShowToast(Constants.DefaultErrorMessage);
                                                                                         }
                                                                                             
                                                                                     });
        }
        else
        {
            LogUtil.D(Constants.DefaultErrorMessage);
            PhoneUtils.ShowToast(Constants.DefaultErrorMessage);
        }
    }

    public void ShowNativeInput()
    {
        PhoneUtils.showEmailChooser(gameObject.name);
    }

    private void OnClickAction(string value, string button)
    {
        OnClickActionEnd(value, button);
    }

    private void OnClickActionEnd(string value, string button)
    {
        // Only the OK button is handled; an empty value shows the email-field toast and reopens
        // the chooser, and a non-empty value is trimmed into the field.
        if (button.Equals(Constants.DialogOkayButton))
        {
            if (string.IsNullOrEmpty(value))
            {
               PhoneUtils.ShowToast(Constants.EmailFieldError);
                ShowNativeInput();
            }
            else
            {
                EmailInput.value = value.Trim();
            }
        }
    }

    //Avoid errors when receiving an empty email
    private void onReceivedEmail(string response)
    {
        if(!string.IsNullOrEmpty(response))
        {
            EmailInput.value = response;        
        }        
    }
}
