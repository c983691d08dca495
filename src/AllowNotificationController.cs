/*
 * Records the user's notification choice in the shared session flags, then hands off to
 * NotificationCenter to register notification settings or to open the app's system settings.
 */
using UnityEngine;

public class AllowNotificationController : MonoBehaviour
{
	public void AllowNotification()
	{
		Core.Server.SessionData.Instance.IsShowNotification = true;
		Core.Server.SessionData.Instance.IsNotificationSettingChanged = true;
		Core.Server.SessionData.Instance.IsApplyNotification = true;
		NotificationCenter.Instance.RegisterNotificationSettings();
	}

	public void OpenApplicationSetting()
	{
		Core.Server.SessionData.Instance.IsShowNotification = true;
		NotificationCenter.Instance.OpenApplicationSetting();
	}
}
