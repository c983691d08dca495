using System;
using Core.Server;
using Core.Server.Request;
using Core.Server.Response;
using UnityEngine;
using Object = UnityEngine.Object;

public class GameHallController : BaseController {

	private bool IsPaused;
	private long CountLaunch;
  
	/// <summary>
	/// For initialization and first start
	/// </summary>
	private void Awake() {
		ClearUserData();
		CountLaunch = GamePrefs.GetLong("launchCount", 0L);
		Init();
		// -2 is Unity's SleepTimeout.NeverSleep, so the screen stays on while the lobby is shown.
		Screen.sleepTimeout = -2;
	}

    private void ClearUserData() {
        Core.Server.SessionData.Instance.NextSlotName = string.Empty;
    }

	/// <summary>
	/// Re-initializes the hall when the application resumes
	/// </summary>
	/// <param name="pauseStatus">true or false</param>
	void OnApplicationPause(bool pauseStatus) {
		// Only real transitions count; repeated pause or resume events with the same status do
		// nothing.
		if (IsPaused != pauseStatus) {
			bool cashboxOpened = PopupManager.IsPopupOpened("CashboxPopup");
			bool settingsOpened = PopupManager.IsPopupOpened("Setting");
			bool welcomeOpened = PopupManager.IsPopupOpened("FirstWelcome");
			bool supportOpened = PopupManager.IsPopupOpened("SupportPopup");
			// On resume the hall reloads user data, but not while the cashbox, settings, welcome
			// or support popup is open, so their state is kept.
			if (!pauseStatus && !cashboxOpened && !settingsOpened && !welcomeOpened && !supportOpened) {
				Init();
			}
			IsPaused = pauseStatus;
		}
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update() {
        // Forces normal game speed and full volume back on every frame in case a slot or popup
        // left them changed.
        if (Time.timeScale != 1) {
            Time.timeScale = 1;
            AudioListener.volume = 1;
        }
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // Escape first closes an open web view and stops there; only a second press reaches
            // the logout popup.
            if (session.IsWebViewOpened) {
                session.IsWebViewOpened = false;
                return;
            }
            PopupManager.CloseAllPopups();
            PopupManager.Open("Logout");
        }
    }

    /// <summary>
    /// Method Init
    /// </summary>
    public override void Init()
    {
        base.Init();
        LogUtil.D(this, "GAMEHALL INIT");

        PopupManager.OpenSystemPopup();
        // User data is loaded only after the support settings call returns, and the system popup
        // stays up until both finish.
        ServerHelper.GetSupportSettings(() => {
            ServerHelper.LoadUserData(() => {
                TopBar.Instance.Refresh(false);
                ShowPopupAfterReceivingData();
                PopupManager.CloseSystemPopup();
            });
		});

		// Set right away, before the server callbacks run, so the hall always starts in real mode.
		session.IsFun = false;
	}

    /// <summary>
    /// This method loads game configurations and shows popups if it is necessary
    /// </summary>
    private void ShowPopupAfterReceivingData() {
        PopupManager.CloseSystemPopup();
        ShowWelcomePopup();
    }

    /// <summary>
    /// This method shows popup to allow notifications
    /// </summary>
    private void ShowAllowNotificationPopup() {
        if (!Core.Server.SessionData.Instance.IsShowNotification && !Core.Server.SessionData.Instance.IsNotificationSettingChanged &&
            (CountLaunch - 1) % 3 == 0) {
            PopupManager.Open("EnableNotification");
        }
    }

	/// <summary>
	/// This method shows popup thanks billing page
	/// </summary>
	private void ShowWelcomePopup() {
        string sysname = session.TappedLocalNotificationSysName;

        // A tapped local notification other than the demo coins bonus opens the cashbox and uses
        // up the first billing popup.
        if (!string.IsNullOrEmpty(sysname) && !sysname.Equals("demoCoinsBonus")) {
            PopupManager.Open("CashboxPopup");
            TopBar.Instance.Refresh(false);
            session.ShowFirstBillingPopup = false;
		} else if (session.ShowFirstBillingPopup && !session.IsCashInDep && CountLaunch > 1) {
            PopupManager.Open("FirstWelcome");
            session.ShowFirstBillingPopup = false;
        }
    }
}
