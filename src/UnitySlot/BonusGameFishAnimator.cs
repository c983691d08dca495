/*
 * Chains fish sprite sequences: each sequence names the ID to play next, NextID normally or
 * NextHideID once Hide was called. The SpriteAnimator is set not to loop, and when it finishes a
 * sequence the next ID is looked up in IdleAnimation and, while hiding, in HideAnimation. With no
 * match the fish stays on its last frame. Show starts a random show sequence, and Win and Fail
 * play fixed ones whose IDs continue the chain.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnitySlot
{
	[Serializable]
	public class FishAnimationSequence
	{
		public int ID;
		public int NextID;
		public int NextHideID;
		public List<Sprite> Sprites = new List<Sprite>();
	}

	public class BonusGameFishAnimator : MonoBehaviour
	{
		public List<FishAnimationSequence> ShowAnimation = new List<FishAnimationSequence>();
		public List<FishAnimationSequence> IdleAnimation = new List<FishAnimationSequence>();
		public List<FishAnimationSequence> HideAnimation = new List<FishAnimationSequence>();
		public FishAnimationSequence WinAnimation = new FishAnimationSequence();
		public FishAnimationSequence FailAnimation = new FishAnimationSequence();
		public bool ShouldHide;

		private SpriteAnimator SpriteAnimator;
		private FishAnimationSequence CurrentAnimation;

		public void Show()
		{
			ShouldHide = false;

			if (ShowAnimation.Count > 0)
			{
				SelectAnimationAndPlay(ShowAnimation);
			}
		}

		public void Hide()
		{
			ShouldHide = true;
		}

		public void Win()
		{
			CurrentAnimation = WinAnimation;
			SpriteAnimator.Play(CurrentAnimation.Sprites);
		}

		public void Fail()
		{
			CurrentAnimation = FailAnimation;
			SpriteAnimator.Play(CurrentAnimation.Sprites);
		}

		void Awake()
		{
			SpriteAnimator = GetComponent<SpriteAnimator>();
			SpriteAnimator.Loop = false;
			SpriteAnimator.EventAnimationComplete += OnAnimationComplete;
		}

		void Start()
		{
			Show();
		}

		void OnDestroy()
		{
			SpriteAnimator.EventAnimationComplete -= OnAnimationComplete;
		}

		void OnAnimationComplete()
		{
			var nextAnimationID = 0;

			if (!ShouldHide)
			{
				nextAnimationID = CurrentAnimation.NextID;
			}
			else
			{
				nextAnimationID = CurrentAnimation.NextHideID;
			}

			FishAnimationSequence nextAnimation = null;

			var i = IdleAnimation.Count;

			while (--i > -1)
			{
				var seq = IdleAnimation[i];

				if (seq.ID == nextAnimationID)
				{
					nextAnimation = seq;
					break;
				}
			}

			// Idle sequences are searched first, so a hide chain reaches HideAnimation only
			// through IDs that no idle sequence uses.
			if (nextAnimation == null && ShouldHide)
			{
				i = HideAnimation.Count;

				while (--i > -1)
				{
					var seq = HideAnimation[i];

					if (seq.ID == nextAnimationID)
					{
						nextAnimation = seq;
						break;
					}
				}

			}
			

			if (nextAnimation != null)
			{
				CurrentAnimation = nextAnimation;
				SpriteAnimator.Play(nextAnimation.Sprites);
			}
		}

		void SelectAnimationAndPlay(List<FishAnimationSequence> listOfSeq)
		{
			// The integer Random.Range excludes its upper bound, so any index from 0 to Count-1
			// can be picked; Show calls this only with a non-empty list.
			CurrentAnimation = listOfSeq[UnityEngine.Random.Range(0, listOfSeq.Count)];

			// CurrentAnimation is still chosen when no SpriteAnimator is set, so the chain has a
			// starting sequence.
			if (SpriteAnimator)
			{
				SpriteAnimator.Play(CurrentAnimation.Sprites);
			}
		}
	}
}
