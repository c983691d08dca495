/*
 * Fills a payment popup with the session's pending sum and phone number, and offers to open the
 * payment app's market page or its mobile site.
 */
using Core.Server;
using UnityEngine;

public class QiwiPopupController : MonoBehaviour
{
	private const string SiteUrl = "https://m.qiwi.ru/";

	private const string AndroidAppId = "ru.mw";

	private const string iOSAppId = "350905609";

	public UILabel sumLabel;

	public UILabel phoneNumberLabel;

	private void Start()
	{
		SessionData instance = SessionData.Instance;
		sumLabel.text = StringUtil.FormatMoney(instance.PaymentDetails.Sum, true);
		phoneNumberLabel.text = instance.PaymentDetails.PhoneNumber;
		// Clearing makes the details one-shot; they must be set again before another popup of this
		// kind starts.
		instance.PaymentDetails = null;
	}

	public void OpenMarket()
	{
		UnitySlot.PhoneUtils.OpenAppMarket(AndroidAppId);
	}

	public void OpenUrl()
	{
		Application.OpenURL(SiteUrl);
	}
}
