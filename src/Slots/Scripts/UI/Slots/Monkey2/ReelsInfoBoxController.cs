using UnityEngine;
using UnitySlot;

namespace Slots.Scripts.UI.Slots.Monkey2
{
	public class ReelsInfoBoxController : MonoBehaviour
	{
		public static bool AfterBonusBoxesFlag = false;

		enum State
		{
			Unknown = -1,
			Idle = 0,
			WinLine = 1,
			TakeOrWin = 2,
			Rotate1  = 3,
			Rotate2  = 4,
			Count
		};

		[SerializeField]
		GameObject[] stateObjects;

		[SerializeField]
		SpriteNumber lineNumber;

		[SerializeField]
		SpriteRenderer[] icons;

		[SerializeField]
		Sprite[] reelIcons;

		[SerializeField]
		Transform afterIconsTr;
		[SerializeField]
		Transform iconsRoot;

		State prevState;

		[SerializeField]
		SpriteNumber winPrize;


		void OnEnable()
		{
			SetState (State.Idle);
		}

		void Start()
		{
			SetState (State.Idle);
		}

		void OnDisable()
		{
			CancelInvoke ();
		}

		int rotateStateCounter = 0;
		public void SpinStartMessage()
		{
			CancelInvoke ("AfterWin");
			SetState (rotateStateCounter % 2 == 0 ? State.Rotate1 : State.Rotate2);
			rotateStateCounter++;
		}

		bool afterShowWin;
		public void SpinMessage()
		{
			if(afterShowWin)
			{
				afterShowWin = false;
				CancelInvoke("AfterWin");
				SetState(State.Idle);
			}
		}

		public void ShowWinLinesCompletedMessage()
		{
			afterShowWin = GameState.CurrentGame.TotalWinScore > 0d;
			if (GameState.CurrentGame.CurrentSuperGames.Count == 0) {
				if (GameState.CurrentGame.TotalWinScore > 0d) {
					Invoke ("AfterWin", 0.9f);
				} else {
					SetState (State.Idle);
				}
			}
		}

		void AfterWin()
		{
			SetState (State.TakeOrWin);
		}

		public void BonusMessage()
		{
			if (GameState.CurrentGame.CurrentSuperGames.Count > 0 && GameState.CurrentGame.CurrentSuperGames[0].Keyword == "supergame") {
				SoundManager.Instance.Play ("main:bonus:start_music");
			}
		}

		public void WinMessage(WMWinInfo info)
		{
			SetState (State.WinLine);
			lineNumber.Value = info.line;
			winPrize.Value = info.amount;
			int count = info.winLinesCount;
			if (count < 0) {
				count = -count;
			}
			Vector3 winPrizePos = new Vector3(0.176f,0,0);
			if (count == 5 && info.amount.ToString ().Length >= 9) {
				winPrizePos = new Vector3(0.1f,winPrizePos.y,winPrizePos.z);
			}
			winPrize.transform.localPosition = winPrizePos;
			Vector3 winPrizeScale = Vector3.one;
			if (count == 4) {
				winPrizeScale = new Vector3(0.9f,0.9f,1f);
			} 
			if (count == 5) {
				winPrizeScale = new Vector3(0.8f,0.8f,1f);
			}
			winPrize.transform.localScale = winPrizeScale;

			Vector3 iconsScale = Vector3.one;
			if (count == 4) {
				iconsScale = new Vector3(0.8f,0.8f,1f);
			} 
			if (count == 5) {
				iconsScale = new Vector3(0.7f,0.7f,1f);
			}
			iconsRoot.localScale = iconsScale;
			
			Vector3 step = icons [1].transform.position - icons [0].transform.position;
			if (count > 0)
				this.afterIconsTr.position = this.icons [count-1].transform.position + step;
			for (int i = 0; i < info.symbols.Length; i++) {				
				this.icons[i].gameObject.SetActive(i<count);
				if (i >= count) {
					continue;
				}
				var id = info.symbols [i];
				var icon = GameState.CurrentGame.ReelSymbols [id] - 1;
				var index = info.winLinesCount > 0?i:count - i - 1;
				this.icons[index].sprite = reelIcons [icon];
			}

		}

		

		void SetState(State state)
		{
			for (int i = 0; i < stateObjects.Length; i++) {
				stateObjects [i].SetActive (i == (int)state);
			}
			prevState = state;
#if DEBUG
			LogUtil.D ("[ReelsInfoBoxController] current state => " + this.prevState);
#endif
		}
	}
}
