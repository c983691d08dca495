/*
 * Red/black risk step that raises events on top of the base risk controller so views can react. A
 * choice raises EventMadeChoise, the result step raises a colour event and then a win or fail
 * event, and a reset raises EventReset.
 */
using UnityEngine;

namespace Island
{
	public class DoubleGame : RedBlackRiskController
	{
		public event System.Action EventReset = () => {};
		public event System.Action EventShowBlack = () => {};
		public event System.Action EventShowRed = () => {};
		public event System.Action EventMadeChoise = () => {};
		public event System.Action EventWin = () => {};
		public event System.Action EventFail = () => {};

		/// <summary>
		/// The choiceIsMade check keeps a repeated press from reaching the base class or raising
		/// EventMadeChoise a second time.
		/// </summary>
		public override void RedChoice()
		{
			if (choiceIsMade)
				return;

			base.RedChoice ();

			EventMadeChoise ();
		}

		public override void BlackChoice()
		{
			if (choiceIsMade)
				return;

			base.BlackChoice ();

			EventMadeChoise ();
		}
		
		protected override float ShowStepResult()
		{
            bool value = true;
			if (resultMessage != null) {
				Invoke ("SetResultMessage",1.2f);
			}

			// Shows the chosen colour on a win and the other colour on a loss: red with a win
			// gives true ^ true, which is false, so red is shown; black with a win gives false ^
			// true, so black is shown.
			if ((red == value) ^ (UnitySlot.GameState.CurrentGame.IsDoubleWin == value))
				EventShowBlack ();
			else
				EventShowRed ();

			if (UnitySlot.GameState.CurrentGame.IsDoubleWin)
				EventWin ();
			else
				EventFail ();
			
			return 3.0f;
		}
		
		protected override void ResetState()
		{
			base.ResetState ();

			EventReset ();
		}

		
	}
}
