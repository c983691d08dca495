using Core.Server;
using Core.Server.Response.User;
using UnityEngine;

/// <summary>
/// The real-mode top bar (prefab TopContainer): shows the account's balance. The last one to wake
/// is the shared instance.
/// </summary>
public class TopBar : MonoBehaviour
{
    public static TopBar Instance { get; private set; }

    public UILabel BalanceLabel;

    public UILabel BonusLabel;

    public UILabel LevelLabel;

    void Awake()
    {
        Instance = this;
        Refresh(false);
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Shows the session's balance; with reload, the account is read from the server first.
    /// </summary>
    public void Refresh(bool reload)
    {
        if (reload)
        {
            ServerHelper.GetUserInfo(() => Refresh(false));
            return;
        }
        UpdateBalance(SessionData.Instance.Balance, false);
    }

    public void UpdateBalance(double balance, bool animate)
    {
        if (BalanceLabel != null)
        {
            BalanceLabel.text = StringUtil.FormatMoney(balance);
        }
    }

    /// <summary>
    /// Opens the cashbox; the cashbox reads the payment tab to show from the session.
    /// </summary>
    public void ChangeScene()
    {
        PopupManager.Open("CashboxPopup");
    }

    public void GoToGamehall()
    {
        PopupManager.CloseAllPopups();
        SessionData.Instance.LoadScene("Gamehall");
    }

    /// <summary>
    /// Shows how many bonuses the player may take.
    /// </summary>
    public void UpdateBonusData(Bonus bonus)
    {
        if (BonusLabel != null && bonus != null)
        {
            BonusLabel.text = (bonus.Count ?? 0).ToString();
        }
    }

    public void UpdateLevelData(UserLevel level)
    {
        if (LevelLabel != null && level != null)
        {
            LevelLabel.text = level.Name;
        }
    }
}
