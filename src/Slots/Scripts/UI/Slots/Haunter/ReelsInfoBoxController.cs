using UnityEngine;
using UnitySlot;

namespace Slots.Scripts.UI.Slots.Haunter {
/// <summary>
/// Controls the states of the reels info box (idle / winning line).
/// </summary>
public class ReelsInfoBoxController : MonoBehaviour  
{
    /// <summary>
    /// This flag is public and static, so its value is shared by every instance.
    /// </summary>
    public static bool AfterBonusBoxesFlag = false;

    ///<summary>
    /// States of this info box as applied to the child objects
    /// in the Inspector.
    ///</summary>
	private enum State
	{
		Unknown = -1,
		Idle    = 0,
        WinLine = 1,
        Count   = 2
	}

    /// <summary>
    /// Child objects, one for each state.
    /// </summary>
    [SerializeField]
    private GameObject[] stateObjects;

    /// <summary>
    /// Number of the line with the best combination.
    /// </summary>
    public UILabel LineNumberLabel;

    /// <summary>
    /// Amount of the win in this line.
    /// </summary>
    public UILabel LineScoreLabel;

    /// <summary>
    /// The previous state.
    /// </summary>
    private State prevState;

	void OnEnable()
	{
        // Set the info box to start in the Idle state.
        SetState(State.Idle);
	}

    // Use this for initialization.
    void Start()
    {
        SetState(State.Idle);
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Resets the info box to the Idle state when a spin starts.
    /// </summary>
	public void SpinStartMessage()
    {
        SetState(State.Idle);
	}

    public void ShowWinLinesCompletedMessage()
    {
    }

    public void BonusMessage()
    {
        // Only the first super game's keyword is checked, and the list must have at least one
        // entry.
        if (GameState.CurrentGame.CurrentSuperGames[0].Keyword == "supergame")
        {
            SoundManager.Instance.Play("main:win:freegame");
        }
    }

    /// <summary>
    /// Change the info box state appropriately when there is a winning
    /// pay line.
    /// </summary>
    public void WinMessage(WMWinInfo info)
    {
        SetState(State.WinLine);

        LineNumberLabel.text = info.line.ToString();
        LineScoreLabel.text = StringUtil.FormatMoney(info.amount);
    }

    /// <summary>
    /// Set the game object corresponding to the passed state as active and
    /// the rest as inactive.
    /// </summary>
    private void SetState(State state)
    {
        for (int i = 0; i < stateObjects.Length; i++)
        {
            // The state value is the child index, so Unknown (-1) would deactivate every child.
            stateObjects[i].SetActive(i == (int) state);
        }

        prevState = state;
		LogUtil.D(string.Format(
            "[ReelsInfoBoxController] current state => {0}", prevState));
    }


}
}
