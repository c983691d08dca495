using UnityEngine;
using UnitySlot;

namespace UnitySlot {
	public class DoorGame : MonoBehaviour {
		public event System.Action<double> EventWin = (double score) => {};
		public event System.Action EventFail = () => {};
		public event System.Action EventError = () => {};

		public void Select ()
		{		
			// Sends the "door" action; RequestHandler takes the answer and the error alike and reads
			// the outcome from GameState.
			ServerHelper.DoorBonusGame (RequestHandler, RequestHandler, "door");	
		}

		// request handlers

		private void RequestHandler ()
		{	
			// Checked first, so an error never also reports a win or a fail.
			if (GameState.CurrentGame.IsError) {
				EventError ();
				return;
			}
			// The win is decided by Score, but the value passed on is Coef.
			if (GameState.BonusGame.Score > 0) {
				EventWin (GameState.BonusGame.Coef);
			} else {
				EventFail ();
			}
		}
	}
}
