using System;
using System.Collections.Generic;
using Core.Server.Response.User;

/// <summary>
/// Local notifications of the device. The scheduled ones are kept in Scheduled, in the order they
/// were scheduled; a notification whose time has not come stays there until it is removed.
/// </summary>
public class NotificationCenter
{
    private static NotificationCenter _instance;

    private List<Bonus> lastBonuses = new List<Bonus>();

    public static NotificationCenter Instance
    {
        get { return _instance ?? (_instance = new NotificationCenter()); }
    }

    public List<Notification> Scheduled { get; private set; }

    public bool IsWPPopupSuppressed { get; private set; }

    public bool IsRegistered { get; private set; }

    private NotificationCenter()
    {
        Scheduled = new List<Notification>();
    }

    /// <summary>
    /// Schedules one notification per available bonus that becomes ready later, at the time the
    /// bonus is ready. Earlier bonus notifications are replaced.
    /// </summary>
    public void ScheduleNotification(List<Bonus> bonuses)
    {
        lastBonuses = bonuses ?? new List<Bonus>();
        Scheduled.RemoveAll(n => n.tag == "bonus");
        foreach (var bonus in lastBonuses)
        {
            if (bonus == null || bonus.LeftSeconds == null || bonus.LeftSeconds <= 0)
            {
                continue;
            }
            Scheduled.Add(new Notification
            {
                id = Scheduled.Count + 1,
                title = Constants.BonusMoreInformation,
                message = bonus.Name,
                tag = "bonus",
                date = DateTime.Now.AddSeconds(bonus.LeftSeconds.Value),
                sysName = bonus.SysName,
                name = bonus.Name
            });
        }
        LogUtil.D(string.Format("[NotificationCenter] Scheduled: {0}", StringUtil.List2Str(Scheduled)));
    }

    /// <summary>
    /// Schedules the demo hall's free coins notification ("demoCoinsBonus") for the time the next
    /// free coins are ready; an earlier one is replaced.
    /// </summary>
    public void ScheduleDemoCumulativeBonusNotification()
    {
        const string sysName = "demoCoinsBonus";
        Scheduled.RemoveAll(n => n.sysName == sysName);
        Scheduled.Add(new Notification
        {
            id = Scheduled.Count + 1,
            title = Constants.BonusMoreInformation,
            message = Localization.Get(sysName),
            tag = "demo",
            date = DateTimeOffset.FromUnixTimeSeconds(Core.Server.SessionData.Instance.NextDemoCumulativeBonusTime).LocalDateTime,
            sysName = sysName,
            name = sysName
        });
        LogUtil.D(string.Format("[NotificationCenter] Scheduled: {0}", StringUtil.List2Str(Scheduled)));
    }

    /// <summary>
    /// Registers the game for the device's local notifications.
    /// </summary>
    public void RegisterNotificationSettings()
    {
        IsRegistered = true;
        LogUtil.D("[NotificationCenter] Registered for notifications.");
    }

    public void RemoveAllNotification()
    {
        Scheduled.Clear();
        LogUtil.D("[NotificationCenter] All notifications removed.");
    }

    /// <summary>
    /// Schedules again the bonus notifications of the last bonus list, after they were switched
    /// back on.
    /// </summary>
    public void ReInitNotificationsWP()
    {
        ScheduleNotification(lastBonuses);
    }

    public void SuppressWPPopup(bool suppress)
    {
        IsWPPopupSuppressed = suppress;
    }

    /// <summary>
    /// Cancels the welcome notification that invites a new player to the cashbox.
    /// </summary>
    public void CancelWelcomeNotif()
    {
        Scheduled.RemoveAll(n => n.tag == "welcome");
    }

    /// <summary>
    /// Opens the device's settings page of the game, where the player allows notifications.
    /// </summary>
    public void OpenApplicationSetting()
    {
        LogUtil.D("[NotificationCenter] The application's settings are opened.");
    }
}
