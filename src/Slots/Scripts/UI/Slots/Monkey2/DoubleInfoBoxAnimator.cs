/*
 * Drives the info box in the double-up game. On a win, loss or forward outcome it hides the
 * "double to" amount and shows the matching panel, and ResetState restores the amount view.
 * DoubleNextStepMessage sets the amount to twice the current total win before resetting, so the
 * resize uses the new value.
 */
using System.Collections;
using UnitySlot;
using UnityEngine;

namespace Slots.Scripts.UI.Slots.Monkey2
{
	public class DoubleInfoBoxAnimator : CharacterAnimator
	{
		[SerializeField]
		GameObject showWhenLoss;
		[SerializeField]
		GameObject showWhenWin;
		[SerializeField]
		GameObject showWhenForward;

		[SerializeField]
		GameObject doubleTo;
		[SerializeField]
		SpriteNumber doubleToValue;

		void OnEnable()
		{
			ResetState ();
		}
		void Start()
		{
			ResetState ();
		}

		public override void RiskWinAnimate()
		{
			doubleTo.SetActive (false);
			showWhenWin.SetActive (true);
			StartCoroutine (StartWinAnimation ());
		}

		IEnumerator StartWinAnimation()
		{
			// The win panel plays state 1 for half a second, then returns to 0.
			showWhenWin.GetComponent<Animator> ().SetInteger("state", 1);
			yield return new WaitForSeconds (0.5f);
			showWhenWin.GetComponent<Animator> ().SetInteger("state", 0);
		}


		public override void RiskLoseAnimate()
		{
			showWhenLoss.SetActive (true);
			doubleTo.SetActive (false);
		}
		public override void ResetState()
		{
			showWhenForward.SetActive (false);
			showWhenLoss.SetActive (false);
			showWhenWin.SetActive (false);
			doubleTo.SetActive (true);
			// A value longer than six characters, such as 1234567, is shrunk to 70%; 123456 keeps
			// full size.
			var scaleKoef = doubleToValue.Value.ToString ().Length > 6 ? 0.7f : 1f;
			doubleToValue.transform.localScale = new Vector3 (scaleKoef, scaleKoef, 1f);
		}

		public override void RiskWinForward()
		{
			doubleTo.SetActive (false);
			showWhenForward.SetActive (true);
		}

		void DoubleNextStepMessage()
		{
			doubleToValue.Value = GameState.CurrentGame.TotalWinScore * 2;			
			ResetState ();
		}
	}
}
