/*
 * Runs the door bonus pick: the player picks left or right once, the choice is sent to the server,
 * and the result in GameState.BonusGame drives bear animations, sounds and a timed sequence that
 * ends in EndGame. The steps are scheduled with Invoke by method name, so renaming those methods
 * silently breaks them. On a win, the info bar Win goes back to its value at enable, then SetScore
 * gives the score and multiplier to the BonusWinAnimation chain by broadcast, and Update mirrors
 * the falling Coef onto the chosen side's label. A server failure cancels all invokes and ends the
 * game at once.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnitySlot;
using UnSlot = UnitySlot;

namespace SweetLife
{
	public class DoorController : MonoBehaviour {
	    [SerializeField]
	    private GameObject doorRoot;
	    [SerializeField]
	    private GameObject safeRoot;
	 	[SerializeField]
		private Animator bear;
		[SerializeField]
		private Transform warpRoot;
		[SerializeField]
		private Animator warp;
		[SerializeField]
		private GameObject arrows;
		[SerializeField]
		private UILabel    rightScore;
		[SerializeField]
		private UILabel		leftScore;

	    private string[] bearIdleStates = new string[] { "Breathing", "CloseEyes", "Tongue", "Scratch", "ToLeft", "ToRight" };

		/// <summary>
		/// choiceIsMade blocks further touches until OnEnable clears it.
		/// </summary>
		private bool win, left, choiceIsMade;
		private const float leftWarpPos = -1.1f;
		private const float rightWarpPos = 1.1f;
		private const float downWarpPos = -1.45f;
		private const float upWarpPos = -0.2f;

		[SerializeField]
		private BonusWinAnimation winScore;
        private double initScore;

        void OnEnable()
		{
            // A random idle animation runs 3 seconds after enable and then every 7 seconds.
            InvokeRepeating ("ProcessIdle", 3, 7);
			bear.SetTrigger ("Reset");
			bear.SetBool ("Win", false);
			bear.SetBool ("Lose", false);
			WarpToRight ();
			win = false;
            // Captured at enable so the win count-up starts from the pre-bonus total.
            initScore = CommonHelper.SlotMenuInfoBar.Win;
			choiceIsMade = false;
			rightScore.text = string.Empty;
			leftScore.text = String.Empty;
			InvokeRepeating ("SwitchArrowsState", 1, 1);
		}

        void OnDisable()
		{
			CancelInvoke ();
		}

		void Update()
		{
			if (win) {
			    if (left) {
			        leftScore.text = winScore.Coef.ToString();
			    } else {
			        rightScore.text = winScore.Coef.ToString();
			    }
			}
		}

		private void SwitchArrowsState()
		{
			arrows.SetActive (!arrows.activeSelf);
		}

		private void WarpToRight()
		{
			// A negative x scale mirrors the warp for the right door.
			warpRoot.localScale = new Vector3 (-1, 1, 1);
			warpRoot.localPosition = new Vector3 (rightWarpPos, downWarpPos, 0);
		}

		private void WarpToLeft()
		{
			warpRoot.localScale = Vector3.one;
			warpRoot.localPosition = new Vector3 (leftWarpPos, downWarpPos, 0);
		}

		private void StartWaprMoveUp()
		{
			StartCoroutine (WarpMoveUp ());
		}

		private IEnumerator WarpMoveUp()
		{
			// Rises at 1.25 units per second from -1.45 to -0.2, which takes about one second.
			while (warpRoot.localPosition.y < upWarpPos) {
				var pos = warpRoot.localPosition;
				pos.y += 1.25f * Time.deltaTime;
				warpRoot.localPosition = pos;
				yield return new WaitForEndOfFrame ();
			}
		}

        private void ProcessIdle()
        {
            int animNum = UnityEngine.Random.Range(0, bearIdleStates.Length);
            bear.Play(bearIdleStates[animNum]);
        }

		public void LeftTouch()
		{
			if (choiceIsMade) {
				return;
			}
			choiceIsMade = true;
		    left = true;
		    // Only the left pick moves the warp; the right position is already set in OnEnable.
		    WarpToLeft();

		    Request();
		}

		public void RightTouch()
		{
			if (choiceIsMade) {
				return;
			}
			choiceIsMade = true;
		    left = false;

		    Request();
		}

		private void EndGame()
		{
            safeRoot.SetActive(true);
            doorRoot.SetActive(false);
			CommonHelper.SlotController.BonusGameEnded();
		}

		private void Win()
		{
			bear.SetBool ("Win", true);
		}

	    private void SetScore()
        {
	        win = true;
			winScore.Score = GameState.BonusGame.Score;
            winScore.Coef = GameState.BonusGame.Coef;
			Invoke ("PlayScoreAnimaiton", 1);
	    }

		private void PlayScoreAnimaiton()
		{
			// Reaches this object and its children; only a BonusWinAnimation without a prev starts
			// the count.
			BroadcastMessage ("PlayWinAnimationMessage", SendMessageOptions.DontRequireReceiver);
		}

		private void Lose()
		{
			// rightWarpPos (1.1) is used here as the delay in seconds.
			Invoke ("StartWaprMoveUp", rightWarpPos);
			bear.SetBool ("Lose", true);
		}

		private void Request()
		{
            arrows.SetActive(false);
			CancelInvoke ("SwitchArrowsState");
            // Timeline after the reply: open sound at 1.2 s; on a win, sound at 2 s, score at 3 s
            // and end at 5 s; on a loss, buzz at 2 s and end at 5 s.
            Action success = () =>
            {
                CancelInvoke("ProcessIdle");
                Invoke("PlayOpenSound", 1.2f);
                bear.Play(left ? "ToLeft" : "ToRight");
                if (GameState.BonusGame.Score != 0)
                {
						Win();
						CommonHelper.SlotMenuInfoBar.Win = initScore;
						Invoke("PlayWinSound", 2.0f);
						Invoke("SetScore", 3f);
						Invoke("EndGame", 5f);
                }
                else
                {
                    Lose();
						Invoke("PlayLoseSound", 2.0f);
                    Invoke("EndGame", 5f);
                }
            };
			ServerHelper.DoorBonusGame(success, () => {CancelInvoke(); EndGame(); }, "door");
		}

	    private void PlayOpenSound()
	    {
	        SoundManager.Instance.Play("bonus:open");
	    }

	    private void PlayWinSound()
	    {
	        SoundManager.Instance.Play("bonus:door:win");
	    }

	    private void PlayLoseSound()
	    {
	        SoundManager.Instance.Play("bonus:buzz");
	    }
	}
}
