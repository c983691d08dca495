/*
 * Backs the first welcome popup. Each payment button records its payment method in the session,
 * then a shared helper closes the "FirstWelcome" popup and asks TopBar to change scene and
 * refresh. The payment type must be set before that helper runs.
 */
using UI.Cashbox;

using UnityEngine;

public class FirstWelcomePopupController : MonoBehaviour {
    #region  Public props
    public UIGrid Grid;
	public UIWidget ButtonsContainer;
	#endregion
	
	#region  Private props
	private Transform topContainer;
	#endregion

	void Start () {
		Grid.Reposition();
	}
	
    public void OpenCashboxCC() {
        Core.Server.SessionData.Instance.CashierInPaymentType = PaymentType.CreditCard;
        OpenCashboxPopup();
    }

    public void OpenCashboxQiwi() {
        Core.Server.SessionData.Instance.CashierInPaymentType = PaymentType.QIWI;
        OpenCashboxPopup();
    }

    public void OpenCashboxMobile() {
        Core.Server.SessionData.Instance.CashierInPaymentType = PaymentType.Mobile;
        OpenCashboxPopup();
	}

    private void OpenCashboxPopup() {
        PopupManager.Close("FirstWelcome");
		TopBar.Instance.ChangeScene();
		TopBar.Instance.Refresh(false);
	}
}
