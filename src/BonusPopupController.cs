/*
 * Decides which bonus promotion popup to show, if any, and prepares it. Init consumes the sysName
 * from a tapped local notification. Unless the cashier refresh flag is already set, Init loads the
 * saved list of shown bonuses and runs PrepareBonusInfo after a short delay. A notification bonus
 * the user holds is shown directly. Otherwise the shown list is reset once no unshown eligible
 * bonus remains, and then 'eightdays1' takes priority over the first available bonus that has not
 * been shown yet and whose interval has passed. Showing stores the sysName in the session,
 * downloads a random image and opens the template popup when it arrives.
 */
using System.Collections.Generic;
using Core.Server;
using System.Collections;
using Core.Server.Response.User;
using System;
using System.Globalization;
using Core.Server.Entity;
using UnityEngine;
using UnitySlot;

public class BonusPopupController : BaseController
{
    private String sysName;
    private BonusDataHelper bonusDataHelper = BonusDataHelper.Instance;

    public override void Init()
    {
        
        sysName = session.TappedLocalNotificationSysName;
        // Clearing the sysName keeps a later Init from reacting to the same notification tap.
        session.TappedLocalNotificationSysName = string.Empty;

        if (!session.IsCashierRefresh)
        {
            // The coroutine yields on its wait before doing anything, so the shown list loaded on
            // the next line is in place before PrepareBonusInfo reads it.
            StartCoroutine(WaitForBonuses());
            session.ShowedBonusesList = GamePrefs.GetShowedBonuses("ShowedBonuses");
        }
        else
        {
            PopupManager.CloseSystemPopup();
        }
    }

    private IEnumerator WaitForBonuses()
    {
        yield return new WaitForSeconds(0.05f);

        PrepareBonusInfo();
        yield break;
    }

    private void PrepareBonusInfo()
    {

        if ( !string.IsNullOrEmpty(sysName) && bonusDataHelper.IsBonusNameExist(sysName) && bonusDataHelper.IsUserHasBonus(sysName))
        {
            if (!ShowBonusPopup(sysName, bonusDataHelper))
            {
                PopupManager.CloseSystemPopup();
            }
            // Setting IsCashierRefresh after a decision makes the next Init close the system popup
            // instead of choosing again.
            session.IsCashierRefresh = true;
            return;
        }

        // Without loaded user bonuses nothing can be chosen, and the flag stays unset so a later
        // Init tries again.
        if (session.UserBonuses == null)
        {
            PopupManager.CloseSystemPopup();
            return;
        }

        session.IsCashierRefresh = true;

        // The shown list is reset before choosing, so once every eligible bonus has been shown,
        // the cycle restarts in the same pass.
        CheckShowedList(bonusDataHelper);
        CheckAvailableBonuses(bonusDataHelper);
    }

    /// <summary>
    /// Clears the shown list in the session and in saved prefs only when no available bonus is both
    /// unshown and past its interval; finding one such bonus leaves the list as it is.
    /// </summary>
    private void CheckShowedList(BonusDataHelper bonusDataHelper)
    {
        if (session.ShowedBonusesList.Count == 0)
        {
            return;
        }

        List<Bonus> availableBonuses = bonusDataHelper.GetAvailableBonuses();
        foreach (Bonus bonus in availableBonuses)
        {
            if (!session.ShowedBonusesList.Contains(bonus.SysName) && CheckInterval(bonus.SysName))
            {
                return;
            }
        }

        session.ShowedBonusesList.Clear();
        GamePrefs.Add("ShowedBonuses", new List<string>());
    }

    private void CheckAvailableBonuses(BonusDataHelper bonusDataHelper)
    {
        // 'eightdays1' wins whenever the user has it, and the loop below skips it, so this method
        // does not add it to the shown list or timestamp it.
        Bonus eightDays = bonusDataHelper.FindBySysName("eightdays1");
        List<Bonus> availableBonuses = bonusDataHelper.GetAvailableBonuses();

        if (eightDays != null)
        {
            BonusInfo eightDaysInfo = bonusDataHelper.GetBonusInfo("eightdays1");
            if (!ShowBonusPopup(eightDaysInfo, "eightdays1"))
            {
                PopupManager.CloseSystemPopup();
            }
        } else
        {
            foreach(Bonus bonus in availableBonuses)
            {
                String userBonusSysName = bonus.SysName;
                if ("eightdays1".Equals(userBonusSysName, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                // A bonus qualifies when its sysName is known to the helper, not yet shown and
                // past its interval; the first one whose popup actually starts is recorded, saved
                // and timestamped, and ends the search.
                if (!string.IsNullOrEmpty(userBonusSysName) && bonusDataHelper.IsBonusNameExist(userBonusSysName) && !session.ShowedBonusesList.Contains(userBonusSysName) && CheckInterval(userBonusSysName))
                {
                    if (ShowBonusPopup(userBonusSysName, bonusDataHelper)) {
                        session.ShowedBonusesList.Add(userBonusSysName);
                        GamePrefs.Add("ShowedBonuses", session.ShowedBonusesList);
                        SetTimeForCheck(userBonusSysName);
                        return;
                    }
                
                }
            }
            // Reached when no bonus popup was started.
            PopupManager.CloseSystemPopup();
        }
    }

    /// <summary>
    /// Returns false when there is no BonusInfo for the sysName, or for 'eightdays1' when the user
    /// does not have that bonus.
    /// </summary>
    private bool ShowBonusPopup(string sysName, BonusDataHelper bonusDataHelper)
    {
        BonusInfo bonusInfo = bonusDataHelper.GetBonusInfo(sysName);
        if ("eightdays1".Equals(sysName, StringComparison.OrdinalIgnoreCase)) {
            Bonus eightDays = bonusDataHelper.FindBySysName("eightdays1");
            if (eightDays != null)
            {
                ShowBonusPopup(bonusInfo, sysName);
                return true;
            } else {
                return false;
            }
        }

        LogUtil.D(string.Format("BONUS POPUP: Show bonus popup for {0} bonus info {1}", sysName, bonusInfo));
        if (bonusInfo != null)
        {
            // For 'added', the shown sum is the user's minimum deposit rounded up, e.g. '24.5'
            // becomes 25. Unparsable text keeps the configured sum, and if the user lacks the
            // bonus the sum is set to 30.
            if (sysName.Equals("added", StringComparison.OrdinalIgnoreCase))
            {
                Bonus reload = bonusDataHelper.FindBySysName("added");
                if (reload != null)
                {
                    double minDepSum;
                    // Invariant culture makes a dot decimal separator parse the same under every
                    // device locale.
                    if (double.TryParse(reload.MinDepSum, NumberStyles.Float, CultureInfo.InvariantCulture, out minDepSum))
                    {
                        bonusInfo.Sum = (int)Math.Ceiling(minDepSum);
                    }
                }
                else
                {
                    bonusInfo.Sum = 30;
                }
            }
            return ShowBonusPopup(bonusInfo, sysName);
        }

        return false;
    }

    /// <summary>
    /// Returns true as soon as the download starts, before the image arrives; returns false without
    /// opening anything when no image URL could be built.
    /// </summary>
    private bool ShowBonusPopup(BonusInfo bonusInfo, String sysName)
    {
        session.BonusSysNameToShow = sysName;

        SetInValue(bonusInfo.PayType, bonusInfo.Sum);
        PopupManager.Instance.BroadcastMessage("SetPopupSource", "from_popup");

        // For 'vip' the user's level sysName is passed as the extra name used when building the
        // URL.
        string imageUrl = sysName.Equals("vip", StringComparison.OrdinalIgnoreCase) ? bonusInfo.PrepareRandomImageUrl(session.UserData.Level.SysName) : bonusInfo.PrepareRandomImageUrl();

        if (!string.IsNullOrEmpty(imageUrl))
        {
            // The system popup stays open during the download, and both the success callback and
            // the failure callback close it.
            PopupManager.OpenSystemPopup();
            ServerHelper.Download(imageUrl, data =>
                                      {
                                          // LoadImage replaces this 1x1 placeholder with the
                                          // downloaded image at its real size.
                                          Texture2D tex = new Texture2D(1, 1);
                                          tex.LoadImage(data);
                                          bonusInfo.Image = tex;
                                          // Image is set before the template opens, so it is
                                          // already present when the popup starts.
                                          PopupManager.Open("BonusPopupTemplate");
                                          PopupManager.CloseSystemPopup();
                                      }, () =>
                                             {
                                                 PopupManager.CloseSystemPopup();
                                                 LogUtil.D("Error load image for bonus popup");
                                             });
            return true;
        }

        return false;
    }

    /// <summary>
    /// True when there is no positive interval, or when at least Interval seconds separate now from
    /// the stored last show. False when the helper has no info. E.g. with an interval of 3600 and a
    /// last show 1000 s ago, the delta is 1000, so it cannot show yet.
    /// </summary>
    private bool CheckInterval(string sysName)
    {
        BonusInfo bonusInfo = bonusDataHelper.GetBonusInfo(sysName);
        if (bonusInfo != null)
        {
            long interval = bonusInfo.Interval;
            if (interval > 0)
            {
                long lastShow = GamePrefs.GetLong("LastShow_" + sysName);
                long delta = Math.Abs(UnitySlot.DateUtil.currentTimeSeconds() - lastShow);
                bool canShow = delta >= interval;
                return canShow;
            }
            return true;
        }

        return false;
    }

    private void SetTimeForCheck(String sysName)
    {
        // Stores the current time in seconds under the same 'LastShow_' key that CheckInterval
        // reads.
        GamePrefs.Add("LastShow_" + sysName, UnitySlot.DateUtil.currentTimeSeconds());
    }

    private void SetInValue(string payType, int sum)
    {
    }
}
