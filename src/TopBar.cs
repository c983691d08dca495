using Core.Server;
using UnityEngine;

/// <summary>
/// The real-mode top bar (prefab TopContainer): shows the account's balance. The last one to wake
/// is the shared instance.
/// </summary>
public class TopBar : MonoBehaviour
{
    public static TopBar Instance { get; private set; }

    public UILabel BalanceLabel;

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
}
