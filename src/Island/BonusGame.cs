/*
 * Runs the pick-a-line bonus round. A line pick goes to the SafeGame in the parent, and its win,
 * fail or error answer becomes an event that the round's views and sounds listen to. Level and
 * Score are shared state. CompleteLevel reports them through EventLevelChange. When the game ends
 * after MaxLevels completions, the door game opens; an earlier end returns to the main game.
 * Enabling the object resets the state at the end of that frame.
 */
using System.Collections;
using UnityEngine;
using UnitySlot;

namespace Island
{
	public class BonusGame : MonoBehaviour
	{
		public event System.Action EventReset = () => { };
		public System.Func<Coroutine> WinAnimation { get; set;}
		public event System.Action<int, double> EventLevelChange = (int level, double score) => { };
		public event System.Action EventCompleteAllLevels = () => { };
		public event System.Action<int, bool> EventLineSelected = (int id, bool win) => { };
		public event System.Action<BonusGameLine> EventMoveCharacterToSelectedLine = (BonusGameLine line) => { };
		
		private int MaxLevels = 5;
		private int Level;
		private UnitySlot.SafeGame SafeGame;
		private bool Waiting;
		private int SelectedLineID;
		private double Score;
		private BonusGameSwitcher BonusGameSwitcher;

		public void MoveCharacterToSelectedLine(BonusGameLine line)
		{
			EventMoveCharacterToSelectedLine(line);
		}

		public void LineSelected(int id)
		{
			// Blocks further picks until the server answers.
			if (Waiting)
				return;

			Waiting = true;
			// Kept so the later win or fail answer can be reported against this pick.
			SelectedLineID = id;
			SafeGame.Select();
		}

		public void CompleteLevel()
		{
			Level++;

			// Score is sent with the new level and then cleared, so each level carries only its
			// own win; e.g. the third completion sends (3, score).
			EventLevelChange(Level, Score);
			Score = 0;

			if (Level == MaxLevels)
			{
				EventCompleteAllLevels();
			}
		}

		public void CompleteGame()
		{
			StartCoroutine(OnCompleteGame());
		}

		private IEnumerator OnCompleteGame()
		{
			if (WinAnimation != null)
			{
				var wait = WinAnimation();
				yield return wait;
			}

			// A fixed one-second pause follows any win count-up before the screen switches.
			yield return new WaitForSeconds(1);

			if (Level == MaxLevels)
			{
				BonusGameSwitcher.EnableDoorGame();
			}
			else
			{
				Score = 0;
				BonusGameSwitcher.BackToMainGame();
			}
		}

		void Awake()
		{
			BonusGameSwitcher = GetComponentInParent<BonusGameSwitcher>();

			SafeGame = GetComponentInParent<UnitySlot.SafeGame>();
			SafeGame.EventWin += OnWin;
			SafeGame.EventFail += OnFail;
			SafeGame.EventError += OnError;
		}

		void OnDestroy()
		{
			SafeGame.EventWin -= OnWin;
			SafeGame.EventFail -= OnFail;
			SafeGame.EventError -= OnError;
		}

		void OnEnable()
		{
			StartCoroutine(Reset());
		}

		private IEnumerator Reset()
		{
			yield return new WaitForEndOfFrame();

			EventReset();

			Waiting = false;
			Level = 0;
			Score = 0;
			EventLevelChange(Level, Score);
		}

		private void OnError()
		{
			// An error ends the round at once, with no character animation or win count-up.
			Waiting = false;
			BonusGameSwitcher.BackToMainGame();
		}

		private void OnWin(double score)
		{
			Waiting = false;
			Score = score;
			EventLineSelected(SelectedLineID, true);
		}

		private void OnFail()
		{
			Waiting = false;
			EventLineSelected(SelectedLineID, false);
		}
	}
}
