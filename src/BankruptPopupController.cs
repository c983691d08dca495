/*
 * Shows the bankrupt popup with either the demo section or the real-money section, chosen by the
 * session's IsFun flag. At start it writes the demo bankrupt amount into its label. Its buttons
 * lead to the cashier, the demo cashier or the game hall.
 */
using UnityEngine;
using Core.Server;

public class BankruptPopupController : BaseController
{
    public GameObject FunContainer;
    public UILabel FunBankruptLabel;
    public GameObject RealContainer;

    private void Start()
    {
        bool isFun = session.IsFun;
        SetFunBankruptMoney();
        if (FunContainer != null)
        {
            FunContainer.SetActive(isFun);
        }

        if (RealContainer != null)
        {
            RealContainer.SetActive(!isFun);
        }
    }

    private void SetFunBankruptMoney()
    {
        if (FunBankruptLabel != null)
        {
            FunBankruptLabel.text = session.DemoBankruptMoney.ToString();
        }
    }

    public void OpenCashier()
    {
        TopBar.Instance.ChangeScene();
    }

    public void OpenDemoCashier()
    {
        PopupManager.CloseAllPopups();
        PopupManager.Open("DemoCashier");
    }

    /// <summary>
    /// Offline mode only closes every popup. Otherwise real mode goes to the hall through TopBar
    /// and demo mode through TopBarDemo.
    /// </summary>
    public void OpenGamehall()
    {
        if (session.IsOfflineMode)
        {
            PopupManager.CloseAllPopups();
        }
        else if (session.IsRealMode)
        {
            TopBar.Instance.GoToGamehall();
        }
        else
        {
            TopBarDemo.Instance.GoToGamehall();
        }
    }
}
