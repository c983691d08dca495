/*
 * Drives the bonus popup template. On Start it looks up the BonusInfo for the session's
 * BonusSysNameToShow and uses its downloaded image as the background. For 'eightdays1' it starts a
 * countdown, and for 'added' it writes the sum into the Bucks or Rub label depending on IsUSD.
 * Without an image the popup closes at once. GetBonus maps the pay type to a cashier payment type,
 * broadcasts the sum to any cash-in listener and closes.
 */
using System.Collections;
using System.Collections.Generic;
using Core.Server;
using Core.Server.Entity;
using Core.Server.Response.User;
using UnityEngine;
using UI.Cashbox;
using System;

public class RealBonusPopupController : BaseController
{
    public UITexture BgTexture;
    public GameObject RemainingTimeContainer;
    public UILabel HoursLabel;
    public UILabel MinutesLabel;
    public UILabel SecondsLabel;

    public GameObject AdditionalSumBucks;
    public GameObject AdditionalSumRub;

    public GameObject WelcomeRubLabel;
    public GameObject WelcomeUSDLabel;

    private Texture2D bgTex;
    private BonusInfo bonusInfo;
    private bool isUSD;
    private int sum;
    private String bonusSysName;
    private BonusDataHelper bonusDataHelper = BonusDataHelper.Instance;

    private void Start()
    {
        session = SessionData.Instance;
        isUSD = session.IsUSD;
        bonusSysName = session.BonusSysNameToShow;
        bonusInfo = bonusDataHelper.GetBonusInfo(bonusSysName);
        // GetBonusSum depends on the Url set when the image URL was prepared, so the sum matches
        // the chosen image.
        sum = bonusInfo.GetBonusSum();
        if(bonusInfo.Image != null)
        {
            BgTexture.mainTexture = bonusInfo.Image;

            UILabel additionalSumLabel;

            if (bonusSysName.Equals("eightdays1", StringComparison.OrdinalIgnoreCase))
            {
                Bonus eightDays = bonusDataHelper.FindBySysName("eightdays1");
                if (eightDays != null)
                {
                    // The countdown runs only when LeftSeconds is present; returning here skips
                    // the 'added' branch.
                    if (eightDays.LeftSeconds != null)
                    {
                        RemainingTimeContainer.SetActive(true);
                        int leftSeconds = eightDays.LeftSeconds.Value;
                        StartCoroutine(RemainingTimeCountdown(leftSeconds));
                        return;
                    }
                }
            }
            if (bonusSysName.Equals("added", StringComparison.OrdinalIgnoreCase))
            {
                additionalSumLabel = isUSD ? AdditionalSumBucks.GetComponent<UILabel>() : AdditionalSumRub.GetComponent<UILabel>();
                additionalSumLabel.text = sum.ToString();
                return;
            }
        }
        else
        {
            PopupManager.Close("BonusPopupTemplate");
        }
    }

    public void GetBonus()
    {
        // Pay types are compared in lower case; 'cc' and any unknown value both map to credit
        // card.
        switch (bonusInfo.PayType.ToLower())
        {
            case "cc":
                session.CashierInPaymentType = PaymentType.CreditCard;
                break;
            case "qiwi":
                session.CashierInPaymentType = PaymentType.QIWI;
                break;
            case "mk":
                session.CashierInPaymentType = PaymentType.Mobile;
                break;
            default:
                session.CashierInPaymentType = PaymentType.CreditCard;
                break;
        }

        // The sum is broadcast only if a listener registered the event.
        if (EventMessenger.Instance.IsEventExist("cashIn_bonusPopupClosed"))
            EventMessenger.Instance.Broadcast("cashIn_bonusPopupClosed", sum);

        PopupManager.Close("BonusPopupTemplate");
    }

    private IEnumerator RemainingTimeCountdown(int leftSeconds)
    {
        // Decrements before drawing, so the first display is one second below LeftSeconds and the
        // loop ends right after showing 00:00:00.
        while (leftSeconds > 0)
        {
            leftSeconds--;
            TimeSpan remainingTime = TimeSpan.FromSeconds(leftSeconds);
            // TotalHours lets the hours go past a day, e.g. 90000 s shows 25:00:00.
            HoursLabel.text = string.Format("{0:00}", (int)remainingTime.TotalHours);
            MinutesLabel.text = string.Format("{0:00}", remainingTime.Minutes);
            SecondsLabel.text = string.Format("{0:00}", remainingTime.Seconds);
            yield return new WaitForSeconds(1f);
        }
    }

    private void OnDestroy()
    {
        // Clearing Image means the next show needs a new download, since Start closes the popup
        // when Image is null.
        bonusInfo.Image = null;
        bonusInfo.Url = null;
    }
}
