using Core.Server;
using Core.Server.Response.User;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The real-mode top bar (prefab TopContainer): shows the account's balance. The last one to wake
/// is the shared instance.
/// </summary>
public class TopBar : MonoBehaviour
{
    public static TopBar Instance { get; private set; }

    public UILabel BalanceLabel;
    public UILabel LevelLabel;
    public UILabel BonusLabel;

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
        var user = SessionData.Instance.UserData;
        if (user != null)
        {
            UpdateLevelData(user.Level);
            UpdateBonusData(user.Bonus);
        }
    }

    public void UpdateBalance(double balance, bool animate)
    {
        if (BalanceLabel != null)
        {
            BalanceLabel.text = StringUtil.FormatMoney(balance);
        }
    }

    /// <summary>
    /// Shows the level's name and the experience gained towards the next one.
    /// </summary>
    public void UpdateLevelData(UserLevel level)
    {
        if (LevelLabel != null && level != null)
        {
            LevelLabel.text = string.Format("{0} {1}/{2}", level.Name, level.Exp, level.MaxPoints);
        }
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

    /// <summary>
    /// The cashbox button: the popups give way to the cashbox.
    /// </summary>
    public void ChangeScene()
    {
        PopupManager.CloseAllPopups();
        PopupManager.Open("CashboxPopup");
    }

    /// <summary>
    /// The hall button: back to the real game hall through the loader scene.
    /// </summary>
    public void GoToGamehall()
    {
        PopupManager.CloseAllPopups();
        SessionData.Instance.NextScene = "Gamehall";
        SceneManager.LoadScene("SlotMenuLoader");
    }
}
