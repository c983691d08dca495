/*
 * Shared base for Unity scene controllers. It runs the sign-in chain against the game server and
 * sends server errors to popups or native dialogs. FastLogin tries the stored key and login and
 * calls its failed callback so the caller can fall back; Login uses stored or generated
 * credentials and switches to Register when the server reports an unknown user. Each of the three
 * passes the returned key and login to SaveCredentials, which marks the shared session as
 * registered and logged in. DownloadGameProperty and GetSkin set real or offline mode on the
 * session, and OpenSlotMenu loads the scene that matches that mode.
 */
using System.Collections.Generic;
using Core.Server;
using Core.Server.http;
using Core.Server.http.impl;
using Core.Server.Request;
using Core.Server.Response;
using Core.Server.Response.User;
using Slots.Server;
using UnitySlot;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public abstract class BaseController : MonoBehaviour
{
    /// <summary>
    /// The session singleton; the methods below read and write login and mode flags on it, so any
    /// code reading SessionData.Instance sees the values set here.
    /// </summary>
    protected SessionData session = SessionData.Instance;

    private Dictionary<string, bool> domains;
    private bool CheckDomains = false;

    void Start()
    {
        Resources.UnloadUnusedAssets();
    }

    void Update()
    {
        // Runs every frame. While no web view is open, a portrait, upside-down or unknown
        // orientation triggers PhoneUtils.ChangeOrientation(true); while one is open the
        // orientation is left as it is.
        if (!SessionData.Instance.IsWebViewOpened)
        {
            if (Screen.orientation == ScreenOrientation.Portrait ||
                Screen.orientation == ScreenOrientation.PortraitUpsideDown ||
                Screen.orientation == ScreenOrientation.Unknown)
            {
                PhoneUtils.ChangeOrientation(true);
            }
        }
    }

    /// <summary>
    /// Subclasses override this to set up their screen. ParseError calls Init again after an
    /// access_denied dialog is dismissed, so an override may run more than once.
    /// </summary>
    public virtual void Init()
    {
        PopupManager.CloseAllPopups();
        CheckDomains = true;
        LogUtil.D("CheckDomains => " + CheckDomains);
    }

    /// <summary>
    /// The login is the saved credentialUdid, or the device identifier when none is saved;
    /// SaveCredentials writes that key on every successful sign-in.
    /// </summary>
    protected void FastLogin(Action success, Action failed)
    {
        string login = GamePrefs.GetString("credentialUdid");

        if (string.IsNullOrEmpty(login))
        {
            login = session.DeviceIdentifier;
        }

        string fastKey = GamePrefs.GetString("credential");

        FastLoginRequest request = new FastLoginRequest
        {
            FKey = fastKey,
            Login = login
        };

        // On success the new key and login replace the stored ones, and popups close before
        // success runs.
        ServerHelper.SendRequest<AuthData>(
            request,
            delegate(AuthData data)
            {
                SaveCredentials(data.FKey, data.Login);
                PopupManager.CloseAllPopups();
                success();
            },
            delegate(ErrorData error)
            {
                // A 401 status or an invalid-login or invalid-parameter code calls failed so the
                // caller can choose another route; any other error goes to ParseError with no
                // callback, which shows the lost-connection popup unless a ban or access rule
                // matches.
                if (error.State == 401 || error.ContainCode(
                        new[]
                        {
                            "user__login_invalid_login", "validation__invalid_param"
                        }))
                {
                    failed();
                }
                else
                {
                    ParseError(error);
                }
            }
        );
    }

    protected void Login(Action listener)
    {
        // credentialLogin is written only when SaveCredentials receives an email, so here it can
        // be null.
        var login = GamePrefs.GetString("credentialLogin", null);

        var udid = session.DeviceIdentifier;

        var password = GamePrefs.GetString("credentialPassword");

        // An unregistered session uses a password generated from the login and device identifier;
        // a registered one uses the stored password.
        password = (!session.IsRegistered) ? StringUtil.GeneratePassword(login, udid) : password;

        var request = new LoginRequest
        {
            Email = login,
            Udid = udid,
            Password = password
        };

        // Popups close before the request is sent, whereas FastLogin closes them only on success.
        PopupManager.CloseAllPopups();

        ServerHelper.SendRequest<AuthData>(
            request,
            delegate(AuthData data)
            {
                // The password is stored only when it is not empty, so a generated password is
                // kept for later sign-ins.
                if (!string.IsNullOrEmpty(password))
                {
                    GamePrefs.Add("credentialPassword", password);
                }

                SaveCredentials(data.FKey, data.Login);

                session.IsLoggedIn = true;
                session.IsRegistered = true;

                listener();
            },
            delegate(ErrorData error)
            {

                // On user__not_found, registration runs with the same listener, so the listener
                // still fires once registration succeeds.
                if (error.ContainCode(new[] { "user__not_found" }))
                {
                    Register(listener);
                }
                else
                {
                    // Invalid login or parameter codes open the password restore popup; other
                    // errors fall through to the network, access, ban or default handling in
                    // ParseError.
                    ParseError(error, () =>
                    {
                        PopupManager.Open("PasswordRestorePopup");
                    }, new[] { "user__login_invalid_login", "validation__invalid_param" });
                }
            }
        );
    }

    protected void Register(Action listener)
    {
        string udid = session.DeviceIdentifier;

        // Referrer and transaction values are read from PlayerPrefs, not GamePrefs. A missing
        // referrer falls back to the session's configured referral in the request.
        string referrer = PlayerPrefs.GetString("googleReferrer", null);

        string transactionId = PlayerPrefs.GetString("realTransactionId", string.Empty);

        string tr = PlayerPrefs.GetString("googleReferrerTr", string.Empty);

        // GeneratePassword(null, udid) is the same call Login makes for an unregistered session
        // when no credentialLogin is stored.
        string password = StringUtil.GeneratePassword(null, udid);
        RegisterRequest request = new RegisterRequest
        {
            Udid = udid,
            Email = udid,
            Password = password,
            Referral = string.IsNullOrEmpty(referrer) ? session.SlotVariables.Referral : referrer,
            TransactionId = transactionId,
            Tr = tr
        };

        PopupManager.CloseAllPopups();

        ServerHelper.SendRequest<AuthData>(
            request,
            delegate(AuthData data)
            {
                SaveCredentials(data.FKey, data.Login);

                if (!string.IsNullOrEmpty(password))
                {
                    GamePrefs.Add("credentialPassword", password);
                }

                // An empty stored referrer or transaction id sets the matching CanChange flag on
                // the session.
                if (string.IsNullOrEmpty(referrer))
                {
                    session.CanChangeReferrer = true;
                }

                if (string.IsNullOrEmpty(transactionId))
                {
                    session.CanChangeTransactionId = true;
                }

                listener();
            },
            delegate(ErrorData error)
            {
                // A validation__userreg_param_exists code opens the password restore popup instead
                // of the default lost-connection popup.
                ParseError(error, () =>
                {
                    PopupManager.Open("PasswordRestorePopup");
                }, new[] { "validation__userreg_param_exists" });
            }
        );
    }

    /// <summary>
    /// Checks run in a fixed order: no network, access_denied, banned, the caller's codes, then a
    /// default. The first match returns. For example, with the network up and codes holding
    /// user__login_invalid_login, an error with that code runs callback and shows nothing else; if
    /// callback is null, nothing is shown at all.
    /// </summary>
    protected void ParseError(ErrorData error, Action callback = null, params string[] codes)
    {
        LogUtil.D("[BaseController] parse error => " + error.ToString());

        // Closes the system popup first, so it does not stay open under whatever is shown next.
        PopupManager.CloseSystemPopup();

        // Without network, the lost-connection popup for the current mode opens whatever codes the
        // error carries.
        if (!PhoneUtils.IsNetworkAvailable())
        {
            var lostConnectionPopupName = session.IsRealMode ? "LostConnection" : "LostConnectionDemo";
            PopupManager.Open(lostConnectionPopupName);
            return;
        }

        if (error.ContainCode(new[] { "access_denied" }))
        {
            var description = error.GetErrorByCode("access_denied");
            // Dismissing the dialog calls Init, which closes all popups and runs any subclass
            // override.
            NativeDialogs.Instance.ShowMessageBox(
                Constants.TitleError,
                description.Message,
                new[] { Constants.DialogOkayButton },
                false,
                delegate(string v)
                {
                    Init();
                }
                );
            return;
        }

        if (error.ContainCode(new[] { "banned" }))
        {
            // Errors carrying access_denied have already returned above, so the message here comes
            // from the banned entry.
            var banDescription = error.GetErrorByCode("access_denied");

            if (banDescription == null)
            {
                banDescription = error.GetErrorByCode("banned");
            }

            NativeDialogs.Instance.ShowMessageBox(Constants.BanTitle,
                                                  string.Format(Constants.BanMessage, banDescription.Message),
                                                  new[] { Constants.DialogCloseButton },
                                                  false,
                                                  delegate(string v)
                                                  {
                                                      // Closing the ban dialog calls
                                                      // SuppressWPPopup(false) and then quits the
                                                      // application.
                                                      NotificationCenter.Instance.SuppressWPPopup(false);
                                                      Application.Quit();
                                                  }
                );
            return;
        }

        // Caller codes are checked only after the fixed cases; a match runs callback if one is
        // given and skips the default popup.
        if (codes != null && error.ContainCode(codes))
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }

        // Any error that matches nothing else, even with the network up, falls back to the
        // lost-connection popup for the current mode.
        var popName = session.IsRealMode ? "LostConnection" : "LostConnectionDemo";

        PopupManager.Open(popName);
    }

    /// <summary>
    /// No caller in this class passes email, so their calls leave credentialLogin unchanged; login
    /// is stored as credentialUdid, which FastLogin reads back.
    /// </summary>
    protected void SaveCredentials(string fastKey, string login, string email = null)
    {
        if (email != null)
        {
            GamePrefs.Add("credentialLogin", email);
        }
        GamePrefs.Add("credentialUdid", login);
        GamePrefs.Add("credential", fastKey);

        session.IsRegistered = true;
        session.IsLoggedIn = true;

    }

    /// <summary>
    /// Sets real or offline mode before the listener runs. Every branch calls the listener, so the
    /// caller's chain continues even without network or on failure.
    /// </summary>
    protected void DownloadGameProperty(Action listener)
    {
        if (!PhoneUtils.IsNetworkAvailable())
        {
            session.IsRealMode = false;
            session.IsOfflineMode = true;

            LogUtil.D("[BaseController] Load offline mode");

            listener();
            return;
        }

        // Builds the localization CSV address from the app identifier with dots replaced by
        // underscores plus the session's short platform name; for example, identifier a.b.c gives
        // a_b_c_localization_ followed by the platform and .csv.
        string uri = "http://static.content-cdn.example/mobile/localization/u/" +
            Application.identifier.Replace(".", "_") +
            "_localization_" + session.ShortedPlatform + ".csv";

        LogUtil.D("[BaseController] Load game property");

        SlotsServerClient.Instance.DownloadSettings(
            new DownloadFileRequest(uri),
            delegate(IHttpResponse response)
            {
                const string message = "[BaseController] Success load game properties";

                LogUtil.D(message);

                var body = response.GetBodyAsText();
                // Real mode is on only if the downloaded text contains
                // slotmenu_info_box_all_winnings; otherwise the session becomes offline.
                var isRealMode = body.Contains("slotmenu_info_box_all_winnings");

                session.IsRealMode = isRealMode;
                session.IsOfflineMode = !isRealMode;

                listener();
            },
            delegate
            {
                const string message = "[BaseController] Failed load game properties";

                // A failed download closes both lost-connection popups and falls back to offline
                // mode instead of showing an error.
                PopupManager.Close("LostConnection");
                PopupManager.Close("LostConnectionDemo");

                session.IsRealMode = false;
                session.IsOfflineMode = true;

                LogUtil.D(message);

                listener();
            }
        );
    }

    protected void GetSkin(Action listener)
    {
        // The server is asked only in real mode, and its Origin flag can switch the session to
        // offline. In demo mode the listener runs at once.
        if (session.IsRealMode)
        {
            ServerHelper.SendRequest<UserSkin>(
                new SkinRequest(session.DeviceIdentifier),
                delegate(UserSkin data)
                {
                    session.IsRealMode = data.Origin;
                    session.IsOfflineMode = !data.Origin;
                    
                    listener();
                },
                delegate
                {
                    // On failure a log line is written and the listener is still called, so the
                    // caller's chain continues.
                    LogUtil.D("[BaseController] Failed load game skin");

                    listener();
                }
            );
        }
        else
        {
            listener();
        }
    }


    protected void OpenSlotMenu()
    {
        // Offline or not real mode selects the demo scene: IsRealMode true with IsOfflineMode
        // false loads Slotmenu, and every other combination loads SlotmenuDemo.
        var mode = session.IsOfflineMode || !session.IsRealMode ? "Demo" : string.Empty;

        SceneManager.LoadScene("Slotmenu" + mode);
    }
}
