/*
 * One pickable line of the super bonus game. A click forwards its ID to the parent SuperBonusGame,
 * and the outcome event locks every line and shows the character only on the picked one, which
 * plays a win or fail sequence.
 */
using UnityEngine;
using System.Collections;

namespace Island
{
	public class SBGLine : MonoBehaviour
	{
		public int ID;
		public SBGManAnimator ManAnimator;
		public UILabel Score;

		private SuperBonusGame SuperBonusGame;
		private bool IsLocked;

		private void OnEnable ()
		{
			if (Score)
			{
				Score.gameObject.SetActive (false);
			}
		}

		private void Awake ()
		{
			SuperBonusGame = GetComponentInParent <SuperBonusGame> ();

			SuperBonusGame.EventLineSelected += OnLineSelected;
			SuperBonusGame.EventReset += OnReset;
		}
		
		private void OnDestroy ()
		{
			SuperBonusGame.EventLineSelected -= OnLineSelected;
			SuperBonusGame.EventReset -= OnReset;
		}

		private void OnClick ()
		{
			// IsLocked is set on every line once any outcome arrives and is cleared only by the
			// reset event.
			if (IsLocked)
				return;

			SuperBonusGame.LineSelected (ID);
		}

		private void OnReset ()
		{
			IsLocked = false;
			ManAnimator.gameObject.SetActive (ID == 0);
		}
		
		private void OnLineSelected (int line, bool win)
		{
			IsLocked = true;
			
			if (line == ID)
			{
				ManAnimator.gameObject.SetActive (true);
				
				if (win)
				{
					StartCoroutine (SetScore ());
					ManAnimator.PlayWin ();
				}
				else
				{
					ManAnimator.PlayFail ();
				}
			}
			else
			{
				ManAnimator.gameObject.SetActive (false);
			}
		}

		/// <summary>
		/// Counts the bonus coefficient down to zero over about one second, adding Bet × Lines to
		/// the info bar win on each step; a coefficient of 4 gives four steps of 0.25 s each. A
		/// coefficient of 0 makes the delay an infinite float, but the loop never runs.
		/// </summary>
		private IEnumerator SetScore ()
		{
			yield return new WaitForSeconds (1f);

			Score.gameObject.SetActive (true);

			int score = UnitySlot.GameState.BonusGame.Coef;
			Score.text = score.ToString ();

			yield return new WaitForSeconds (1f);

			float counterSleepTime = 1f / score;

			while (score > 0)
			{
				score --;
				Score.text = score.ToString ();

				UnitySlot.SoundManager.Instance.Play ("move:num:bns");

				CommonHelper.SlotMenuInfoBar.Win += (UnitySlot.GameState.CurrentGame.Bet * UnitySlot.GameState.CurrentGame.Lines);

				yield return new WaitForSeconds (counterSleepTime);
			}
		}
	}
}
