using Core.Server;
using UnityEngine;

/// <summary>
/// The demo top bar (prefab TopContainerDemo): shows the demo balance. The last one to wake is the
/// shared instance.
/// </summary>
public class TopBarDemo : MonoBehaviour
{
    public static TopBarDemo Instance { get; private set; }

    public UILabel BalanceLabel;

    void Awake()
    {
        Instance = this;
        Refresh();
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Shows the session's current balance.
    /// </summary>
    public void Refresh()
    {
        if (BalanceLabel != null)
        {
            BalanceLabel.text = StringUtil.FormatMoney(SessionData.Instance.Balance);
        }
    }

    public void GoToGamehall()
    {
        PopupManager.CloseAllPopups();
        SessionData.Instance.LoadScene("GamehallDemo");
    }
}
