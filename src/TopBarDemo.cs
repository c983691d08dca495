using Core.Server;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The demo top bar (prefab TopContainerDemo): shows the demo balance. The last one to wake is the
/// shared instance.
/// </summary>
public class TopBarDemo : MonoBehaviour
{
    public static TopBarDemo Instance { get; private set; }

    public UILabel BalanceLabel;
    public UILabel LevelLabel;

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
    /// Shows the session's current balance and the demo level (reading the level opens the
    /// new-level popup when it has risen).
    /// </summary>
    public void Refresh()
    {
        if (BalanceLabel != null)
        {
            BalanceLabel.text = StringUtil.FormatMoney(SessionData.Instance.Balance);
        }
        int level = SessionData.Instance.CurrentLevel;
        if (LevelLabel != null)
        {
            LevelLabel.text = level.ToString();
        }
    }

    /// <summary>
    /// The hall button: back to the demo game hall through the loader scene.
    /// </summary>
    public void GoToGamehall()
    {
        PopupManager.CloseAllPopups();
        SessionData.Instance.NextScene = "GamehallDemo";
        SceneManager.LoadScene("SlotMenuLoader");
    }
}
