/*
 * Shows either an idle panel or a winning-line panel under the reels by activating the state
 * object whose index equals the state. Spins and enabling return it to idle. A win message
 * switches to the line panel and fills in the line number, the amount and the winning symbols'
 * icons. A bonus message plays the free-game sound when the first current super game has the
 * keyword "supergame".
 */
using UnityEngine;

using Slots.Scripts.UI.Slots.Keks;

namespace Slots.Scripts.UI.Slots.Keks {
public class ReelsInfoBoxController : MonoBehaviour {
    
    public static bool AfterBonusBoxesFlag = false;

    private enum State
    {
        Unknown = -1,
        Idle = 0,
        WinLine = 1,
        Count
    }

    [SerializeField]
    private GameObject[] stateObjects;

	[SerializeField]
	private UILabel lineNumber;

	[SerializeField]
	private SpriteRenderer[] icons;

    [SerializeField]
	private Sprite[] reelIcons;

	[SerializeField]
	private Transform iconsRoot;

	[SerializeField]
	private UILabel winPrize;

    private State prevState;

	void OnEnable () {

        SetState(State.Idle);
    }

	void Start() {
		SetState (State.Idle);
	}
	
	void OnDisable() {
	}

    public void SpinMessage() {
        SetState (State.Idle);
	}

    public void SpinStartMessage() {
        SetState (State.Idle);
    }

    public void ShowWinLinesCompletedMessage() {
    }

	public void BonusMessage() {
        if (UnitySlot.GameState.CurrentGame.CurrentSuperGames.Count > 0 && UnitySlot.GameState.CurrentGame.CurrentSuperGames[0].Keyword == "supergame") {
			UnitySlot.SoundManager.Instance.Play ("main:win:freegame");
		}
	}

	// Scripts.SlotController comminicate with us
	
	public void WinMessage (UnitySlot.WMWinInfo info) {
        // A negative winLinesCount means the win is read from the other end: its absolute value is
        // the icon count, and the icons are filled in reverse, so with -3 symbol 0 goes to icon 2.
        // ReelSymbols holds one-based ids, hence the minus one when indexing reelIcons. Icons from
        // count onward are hidden.
        SetState(State.WinLine);
        lineNumber.text = info.line.ToString();
		winPrize.text = info.amount.ToString ();
		int count = info.winLinesCount;
		if(count < 0)
			count = -count;
	    for (int i = 0; i < info.symbols.Length; i++) {
	        icons[i].gameObject.SetActive(i < count);

            if (i >= count) {
                continue;
            }
	        int symbolIndex = info.symbols[i];
	        int iconIndex = UnitySlot.GameState.CurrentGame.ReelSymbols[symbolIndex] - 1;
	        int index = info.winLinesCount > 0 ? i : (count - i - 1);
	        icons[index].sprite = reelIcons[iconIndex];
	    }
	}


    /// <summary>
    /// State.Unknown (-1) matches no index, so every object would be switched off.
    /// </summary>
    void SetState(State state) {

        for(int i=0; i<stateObjects.Length; ++i) {
            stateObjects[i].SetActive(i == (int)state);
        }

        prevState = state;
		LogUtil.D("[ReelsInfoBoxController] current state => "+prevState);
    }
}
}
