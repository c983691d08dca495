/*
 * Runs the bonus man's body animations on one SpriteAnimator that holds a single pending
 * completion callback. PlayMove, PlayWin, PlayFail and PlayFailLoop clear the idle flag and store
 * a callback that OnAnimationComplete fires once. PlayIdle drops any pending callback and shows
 * the idle sprite. While idle, Update counts down, plays a random idle action, then waits a random
 * time between MinIdleActionTime and MaxIdleActionTime plus the animator's AnimationLength.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnitySlot
{
	public class BonusGameManBodyAnimator : MonoBehaviour
	{
		public AnimationSequence MoveAnimation;
		public AnimationSequence FailAnimation;
		public AnimationSequence FailLoopAnimation;
		public AnimationSequence WinAnimation;
		public float MinIdleActionTime = 6;
		public float MaxIdleActionTime = 8;
		public List<AnimationSequence> IdleActionAnimations = new List<AnimationSequence>();

		private Action AnimationCompleteCallback;
		private MainGameAnimator MainGameAnimator;
		private SpriteAnimator SpriteAnimator;
		private float IdleActionCoundown;
		private SpriteRenderer SpriteRenderer;
		private bool IsIdle = true;
		private Sprite IdleSprite;

		void Awake()
		{
			SpriteAnimator = GetComponent<SpriteAnimator>();
			SpriteAnimator.EventAnimationComplete += OnAnimationComplete;
			// The first idle action waits the midpoint, 7 seconds with the default 6 and 8.
			IdleActionCoundown = (MinIdleActionTime + MaxIdleActionTime) * 0.5f;
			SpriteRenderer = GetComponent<SpriteRenderer>();
			IdleSprite = SpriteRenderer.sprite;
		}

		void OnDestroy()
		{
			SpriteAnimator.EventAnimationComplete -= OnAnimationComplete;
		}

		void Update()
		{
			if (IdleActionCoundown > 0 && IsIdle)
			{
				IdleActionCoundown -= Time.deltaTime;

				if (IdleActionCoundown <= 0)
				{
					PlayIdleAction();

					IdleActionCoundown =  UnityEngine.Random.Range(MinIdleActionTime, MaxIdleActionTime) + SpriteAnimator.AnimationLength;
				}
			}
		}

		private void OnAnimationComplete()
		{
			// Cleared before the call so a callback that starts the next animation can store its
			// own callback without it being wiped.
			var cb = AnimationCompleteCallback;
			AnimationCompleteCallback = null;

			if (cb != null)
			{
				cb();
			}
		}

		private void SelectAnimationAndPlay(List<AnimationSequence> listOfSeq)
		{
			var anim = listOfSeq[UnityEngine.Random.Range(0, listOfSeq.Count)];
			SpriteAnimator.Play(anim.Sprites, anim.PingPong);
		}

		private void PlayIdleAction()
		{
			if (IdleActionAnimations.Count > 0)
			{
				SelectAnimationAndPlay(IdleActionAnimations);
			}
		}

		public void PlayIdle()
		{
			// Any pending move, win or fail completion is discarded when idle is set.
			AnimationCompleteCallback = null;
			IdleActionCoundown = (MinIdleActionTime + MaxIdleActionTime) * 0.5f;
			SpriteRenderer.sprite = IdleSprite;
			IsIdle = true;
		}

		public void PlayMove(Action callback)
		{
			IsIdle = false;
			AnimationCompleteCallback = callback;
			SpriteAnimator.Play(MoveAnimation.Sprites, MoveAnimation.PingPong);
		}

		public void PlayWin(Action callback)
		{
			IsIdle = false;
			AnimationCompleteCallback = callback;
			SpriteAnimator.Play(WinAnimation.Sprites, WinAnimation.PingPong);
		}

		public void PlayFail(Action callback)
		{
			IsIdle = false;
			AnimationCompleteCallback = callback;
			SpriteAnimator.Play(FailAnimation.Sprites, FailAnimation.PingPong);
		}

		public void PlayFailLoop(Action callback)
		{
			LogUtil.D(this, "PlayFailLoop");
			IsIdle = false;
			AnimationCompleteCallback = callback;
			SpriteAnimator.Play(FailLoopAnimation.Sprites, FailLoopAnimation.PingPong);
		}
	}
}
