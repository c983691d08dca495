/*
 * Coordinates line picks with the parent DoorGame's server request. A pick stores the line ID and
 * asks DoorGame to select. A win or fail clears the wait and broadcasts EventLineSelected with the
 * stored ID, while an error or CompleteGame sends play back to the main game.
 */
using UnityEngine;
using UnitySlot;

namespace Island
{
	public class SuperBonusGame : MonoBehaviour
	{
		/// <summary>
		/// Events start with empty handlers, so they can be raised without subscribers.
		/// </summary>
		public event System.Action EventReset = () => {};
		public event System.Action <int, bool> EventLineSelected = (int id, bool win) => {};
		public event System.Action <BonusGameLine> EventMoveCharacterToSelectedLine = (BonusGameLine line) => {};

		private DoorGame DoorGame;
		private bool Waiting;
		private int SelectedLineID;
		private BonusGameSwitcher BonusGameSwitcher;

		public void MoveCharacterToSelectedLine (BonusGameLine line)
		{
			EventMoveCharacterToSelectedLine (line);
		}
		
		public void LineSelected (int id)
		{
			// Blocks further picks until the server answers. After an error Waiting is cleared and
			// the game returns to the main game.
			if (Waiting)
				return;

			Waiting = true;
			// The ID is stored because the door game's outcome callbacks do not carry it.
			SelectedLineID = id;
			DoorGame.Select ();
		}

		public void CompleteGame ()
		{
			BonusGameSwitcher.BackToMainGame ();
		}

		private void Awake ()
		{
			BonusGameSwitcher = GetComponentInParent <BonusGameSwitcher> ();
			DoorGame = GetComponentInParent <DoorGame> ();
			DoorGame.EventWin += OnWin;
			DoorGame.EventFail += OnFail;
			DoorGame.EventError += OnError;
		}

		/// <summary>
		/// Raised on every enable, so lines return to their starting state each time the game is
		/// shown.
		/// </summary>
		private void OnEnable ()
		{
			EventReset ();
		}
		
		private void OnDestroy ()
		{
			DoorGame.EventWin -= OnWin;
			DoorGame.EventFail -= OnFail;
			DoorGame.EventError -= OnError;
		}

		private void OnWin (double score)
		{
			Waiting = false;
			EventLineSelected (SelectedLineID, true);
		}

		private void OnFail ()
		{
			Waiting = false;
			EventLineSelected (SelectedLineID, false);
		}

		private void OnError ()
		{
			Waiting = false;
			BonusGameSwitcher.BackToMainGame ();
		}
	}
}
