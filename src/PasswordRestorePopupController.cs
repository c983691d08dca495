/*
 * Backs a password popup for one email address. It can ask the server to send a password reset for
 * that address, or take a password typed into a native secure prompt and sign in with it. The
 * address is the session's temporary email, or the device identifier when that is empty. When the
 * UI root has a PrepareApplication, the password is saved with the device identifier and the
 * application is re-initialised. Otherwise the email and password are saved as credentials,
 * cookies are dropped, and login, user data and bonuses load in sequence.
 */
using Core.Server.Request;
using Core.Server.Response;
using UnityEngine;
using Core.Server;
using UnitySlot;
using BestHTTP.Cookies;

public class PasswordRestorePopupController : BaseController
{
    public UIInput PasswordInput;
    public UILabel EmailLabel;
    public GameObject CloseBtn;

    private string email;
    private PrepareApplication application;

    private void Start()
    {
        string tempUserEmail = SessionData.Instance.TempUserEmail;
        email = string.IsNullOrEmpty(tempUserEmail) ? session.DeviceIdentifier : tempUserEmail;

        EmailLabel.text = "[" + email + "]";

        GameObject parent = GameObject.Find("UI Root (2D)");
        application = parent != null ? parent.GetComponent<PrepareApplication>() : null;

        // Closing is offered only when no PrepareApplication was found on the UI root.
        CloseBtn.SetActive(application == null);

        // The field is not edited directly; its value comes from the native prompt in
        // OnClickActionEnd.
        PasswordInput.enabled = false;

        // ReopenRestorePopup is set after each password submission, so a popup opened again
        // afterwards shows the wrong-password toast.
        if (session.ReopenRestorePopup)
        {
            PhoneUtils.ShowToast(Constants.RestoreWrongPasswordMessage);
        }
    }

    public void RestorePassword()
    {
        // No request is sent for an empty address.
        if (!string.IsNullOrEmpty(email))
        {
            PopupManager.OpenSystemPopup();

            var restorePasswordRequest = new RestorePasswordRequest
                                         {
                                             Email = email
                                         };

            ServerHelper.SendRequest(restorePasswordRequest, (PasswordResponse response) =>
                                                                {
                                                                    LogUtil.D(Constants.RestorePasswordMessage);
                                                                    PopupManager.CloseSystemPopup();
                                                                    PhoneUtils.ShowToast(Constants.RestorePasswordMessage);
                                                                },
                                                             (ErrorData error) =>
                                                                {
                                                                    ParseError(error, () => PhoneUtils.ShowToast(error.ValidationErrDesc["contact"].Message), "notification");
                                                                });
        }
    }

    public void SetPassword()
    {
        var password = PasswordInput.value;
        if (!string.IsNullOrEmpty(password))
        {
            PopupManager.OpenSystemPopup();
            // The password is saved before the flow branches, so both paths keep it in prefs, and
            // the visible field is cleared at once.
            GamePrefs.Add("credentialPassword", password);
            PasswordInput.value = string.Empty;

            if (application != null)
            {
                // All popups close and the session is marked logged out before Init, so Init
                // starts from a logged-out session.
                SaveCredentials(password, session.DeviceIdentifier);
                PopupManager.CloseAllPopups();
                session.IsLoggedIn = false;
                application.Init();
            }
            else
            {
                GamePrefs.Add("credentialLogin", email);
                // Cookies are cleared so the new login does not carry the previous session's
                // cookies.
                CookieJar.Clear();
                // Each step starts in the previous one's callback: login, user data, bonuses, then
                // the top bar refresh and closing all popups.
                Login(() => ServerHelper.LoadUserData(() => ServerHelper.GetBonuses(() =>
                                                                                        {
                                                                                            TopBar.Instance.Refresh(false);
                                                                                            PopupManager.CloseAllPopups();
                                                                                        })));
            }

            session.ReopenRestorePopup = true;
        }
    }

    public void GetSupport(string email)
    {
        PhoneUtils.SendEmailMessageTo(Constants.SupportSubject, string.Empty, "support@slots.example");
    }

    public void ShowNativeInput()
    {
        // The prompt reports the entered text and the pressed button label to OnClickAction.
        NativeDialogs.Instance.ShowSecurePromptMessageBox(string.Empty, Constants.NativeInputPasswordRestore, string.Empty, new[] {Constants.DialogOkayButton, Constants.DialogCancelButton}, false, OnClickAction);
    }

    private void OnClickAction(string value, string button)
    {
        OnClickActionEnd(value, button);
    }

    private void OnClickActionEnd(string value, string button)
    {
        // Only the OK button counts; an empty value shows a toast and reopens the prompt, and a
        // non-empty value is trimmed into the field.
        if (button.Equals(Constants.DialogOkayButton))
        {
            if (string.IsNullOrEmpty(value))
            {
                PhoneUtils.ShowToast(Constants.PasswordEmptyError);
                ShowNativeInput();
            }
            else
            {
                PasswordInput.value = value.Trim();
            }
        }
    }
}
