/*
 * Runs the demo game hall: Awake clears the next-slot name and initializes, and a resume
 * re-initializes unless the demo cashier popup is open. Init either refreshes the top bar offline
 * or loads support settings and then user data behind a system popup. GetBonus grants 100 fun
 * coins once per two-hour window, while UpdateBonusTimer and the RemainingTimeCountdown coroutine
 * share BonusTimerSeconds and BonusTimerInitialized to hide the bonus button and show a countdown
 * until the next grant.
 */
using System;
using System.Collections;
using Core.Server.Request;
using Core.Server.Response;
using UnitySlot;
using UnityEngine;
using UnityEngine.SceneManagement;
using Math = System.Math;

public class GameHallControllerDemo : BaseController {

	public UILabel TimerLabel;
	public GameObject BonusButton, BonusContainer;

	/// <summary>
	/// Last pause state seen, so OnApplicationPause acts only when the state changes.
	/// </summary>
	private bool IsPaused;
	/// <summary>
	/// Seconds left until the next bonus; UpdateBonusTimer recomputes it and the coroutine
	/// decrements it, so a recompute re-syncs a running countdown.
	/// </summary>
	private long BonusTimerSeconds;
	private bool BonusTimerInitialized;

	/// <summary>
	/// For initialization and first start
	/// </summary>
	private void Awake() {
		ClearUserData();
		Init();
		Screen.sleepTimeout = -2;
	}

    private void ClearUserData() {
		Core.Server.SessionData.Instance.NextSlotName = string.Empty;
	}

	void OnApplicationFocus(bool focusStatus) {
    }

	/// <summary>
	/// Re-initializes the hall when the application resumes
	/// </summary>
	/// <param name="pauseStatus">true or false</param>
	void OnApplicationPause(bool pauseStatus) {
		if (IsPaused != pauseStatus) {
			if (!pauseStatus && !PopupManager.IsPopupOpened("DemoCashier")) {
				Init();
			}

			IsPaused = pauseStatus;
		}
	}

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update() {
        if (Time.timeScale != 1) {
            Time.timeScale = 1;
            AudioListener.volume = 1;
        }
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // Escape first closes an open web view just by clearing the flag and consuming the
            // press; otherwise every popup closes and the demo logout popup opens.
            if (session.IsWebViewOpened) {
                session.IsWebViewOpened = false;
                return;
            }
            PopupManager.CloseAllPopups();
            PopupManager.Open("LogoutDemo");
        }
    }

	/// <summary>
	/// Method Init
	/// </summary>
	public override void Init()
	{
		base.Init();
		LogUtil.D(this, "DEMO GAMEHALL INIT");

		UpdateBonusTimer();

		// Offline mode skips both server calls; online, the system popup stays open until user
		// data arrives.
		if (session.IsOfflineMode) {
			TopBarDemo.Instance.Refresh();
			PopupManager.CloseSystemPopup();
		} else {
			PopupManager.OpenSystemPopup();
			ServerHelper.GetSupportSettings(() => {
				ServerHelper.LoadUserData(() => {
					TopBarDemo.Instance.Refresh();
					PopupManager.CloseSystemPopup();
				});
			});
		}
	}

    public void GetBonus() {
        if (BonusTimerSeconds > 0) return;
        if (!session.IsOfflineMode) {
            PopupManager.OpenSystemPopup();
            ServerHelper.UpdateFunBalance(100, success => {
                if (success) {
                    BonusTimerInitialized = false;
                    // Next bonus is now plus 7200 seconds, e.g. 1000 becomes 8200; clearing the
                    // flag first lets UpdateBonusTimer start a fresh countdown.
                    session.NextDemoCumulativeBonusTime = DateUtil.currentTimeSeconds() + 7200;
                    UpdateBonusTimer();
                    NotificationCenter.Instance.ScheduleDemoCumulativeBonusNotification();
                    TopBarDemo.Instance.Refresh();
                }
            });
        } else {
            BonusTimerInitialized = false;
            session.NextDemoCumulativeBonusTime = DateUtil.currentTimeSeconds() + 7200;
            UpdateBonusTimer();
            session.Balance += 100;
            // Inside a slot menu scene the temporary balance is kept equal to the new balance.
            if (SceneManager.GetActiveScene().name.StartsWith("Slotmenu", StringComparison.OrdinalIgnoreCase)) {
                session.TempUserBalance = session.Balance;
            }

            NotificationCenter.Instance.ScheduleDemoCumulativeBonusNotification();
            TopBarDemo.Instance.Refresh();
        }
    }

    private void UpdateBonusTimer() {
        // Timer runs only offline or in the GamehallDemo scene (case-insensitive), and only with
        // TimerLabel assigned.
        if (session.IsOfflineMode || string.Equals(SceneManager.GetActiveScene().name, "GamehallDemo", StringComparison.OrdinalIgnoreCase)) {
            if (TimerLabel == null) return;
            TimerLabel.text = string.Empty;
            BonusTimerSeconds = session.NextDemoCumulativeBonusTime - DateUtil.currentTimeSeconds();
            if (!BonusTimerInitialized) {
                StartCoroutine(RemainingTimeCountdown());
                BonusTimerInitialized = true;
            }
        }
    }

    private IEnumerator RemainingTimeCountdown() {
        BonusButton.SetActive(false);
        while (BonusTimerSeconds > 0) {
            // Decrements before displaying, so 7200 first shows 01:59:59 and the label reads
            // 00:00:00 one second before the button returns.
            BonusTimerSeconds--;
            TimeSpan remainingTime = TimeSpan.FromSeconds(BonusTimerSeconds);
            TimerLabel.text = string.Format("{0:00}:{1:00}:{2:00}", remainingTime.Hours, remainingTime.Minutes, remainingTime.Seconds);
            yield return new WaitForSeconds(1);
        }
        TimerLabel.text = string.Empty;
        BonusButton.SetActive(true);
        BonusTimerInitialized = false;
        yield return null;
    }
}
