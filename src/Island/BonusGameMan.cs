/*
 * Drives the bonus character. It jumps to the picked line and plays the move animation, then a win
 * animation that completes the level or a fail and fail loop that end the game. After all levels
 * it scales and tweens to CompletePosition, and ends the game when the move tween finishes. A
 * round reset restores its start position and scale.
 */
using System;
using UnityEngine;
using UnitySlot;

namespace Island
{
	public class BonusGameMan : MonoBehaviour
	{
		public BonusGameManBodyAnimator BonusGameManBodyAnimator;
		public Vector3 CompletePosition;
		public Vector3 CompleteScale;
		private BonusGame BonusGame;
		private const float CompleteTime = 1;

		void Awake()
		{
			BonusGame = gameObject.GetComponentInParent<BonusGame>();
			BonusGame.EventMoveCharacterToSelectedLine += OnMoveCharacterToSelectedLine;
			BonusGame.EventLineSelected += OnLineSelected;
			BonusGame.EventCompleteAllLevels += OnCompleteAllLevels;
			BonusGame.EventReset += OnReset;
		}

		void OnDestroy()
		{
			BonusGame.EventMoveCharacterToSelectedLine -= OnMoveCharacterToSelectedLine;
			BonusGame.EventLineSelected -= OnLineSelected;
			BonusGame.EventCompleteAllLevels -= OnCompleteAllLevels;
			BonusGame.EventReset -= OnReset;
		}

		void OnReset()
		{
			// Fixed local start position, not taken from any inspector field.
			gameObject.transform.localPosition = new Vector3(0, -1.23f, 0);
			gameObject.transform.localScale = Vector3.one;
		}

		void OnCompleteAllLevels()
		{
			// The scale tween runs 0.9 s against the move's 1 s, and only the move's finish ends
			// the game.
			var scale = TweenScale.Begin(gameObject, 0.9f, CompleteScale);
			var move = TweenPosition.Begin(gameObject, CompleteTime, CompletePosition);

			move.AddOnFinished(() =>
			{
				BonusGame.CompleteGame();
			});
		}

		void OnMoveCharacterToSelectedLine(BonusGameLine line)
		{
			LogUtil.D(this, "BonusGameMan.OnMoveCharacterToSelectedLine");
			transform.position = line.ManPosition.position;
		}

		void OnLineSelected(int line, bool win)
		{
			LogUtil.D(this, "BonusGameMan.OnLineSelected");

			Action callback = null;

			if (win)
			{
				// Callbacks are nested so each animation starts only after the previous one
				// reports completion.
				callback = () => { BonusGameManBodyAnimator.PlayWin(() => { BonusGameManBodyAnimator.PlayIdle(); BonusGame.CompleteLevel(); }); };
			}	
			else
			{
				callback = () => 
				{
					BonusGameManBodyAnimator.PlayFail(() => 
					{
						BonusGameManBodyAnimator.PlayFailLoop(() => 
						{
							BonusGameManBodyAnimator.PlayIdle(); 
							BonusGame.CompleteGame();
						}); 
					}); 
				};
			}
			BonusGameManBodyAnimator.PlayMove(callback);
		}
	}
}
