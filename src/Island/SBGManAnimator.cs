/*
 * Animates the bonus character with a sprite animator. While idle, a countdown in Update plays a
 * random idle action at intervals. PlayWin and PlayFail leave idle mode and start a multi-part
 * sequence, and each completion event advances CurrentAnimation to the next part while switching
 * the meat and shadow objects. The last part schedules CompleteGame on the parent SuperBonusGame,
 * which sends play back to the main game.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Island
{
	public class SBGManAnimator : MonoBehaviour
	{
		public float MinIdleActionTime = 6f;
		public float MaxIdleActionTime = 8f;
		public UnitySlot.AnimationSequence FailPart01Animation;
		public UnitySlot.AnimationSequence FailPart02Animation;
		public UnitySlot.AnimationSequence FailPart03Animation;
		public UnitySlot.AnimationSequence FailPart04Animation;
		public UnitySlot.AnimationSequence WinPart01Animation;
		public UnitySlot.AnimationSequence WinPart02Animation;
		public List <UnitySlot.AnimationSequence> IdleActionAnimations = new List <UnitySlot.AnimationSequence> ();
		public GameObject Meat;
		public GameObject BigShadow;
		public GameObject SmallShadow;
		
		private System.Action AnimationCompleteCallback;
		private UnitySlot.SpriteAnimator SpriteAnimator;
		private UnitySlot.AnimationSequence CurrentAnimation;
		private float IdleActionCoundown;
		private SuperBonusGame SuperBonusGame;
		private bool IsIdle = true;
		
		private void Awake ()
		{
			SuperBonusGame = GetComponentInParent <SuperBonusGame> ();
			SpriteAnimator = GetComponent <UnitySlot.SpriteAnimator> ();
			SpriteAnimator.EventAnimationComplete += OnAnimationComplete;
			// The first idle action waits the midpoint of the range, e.g. 7 s for 6 and 8.
			IdleActionCoundown = (MinIdleActionTime + MaxIdleActionTime) * 0.5f;
		}
		
		private void OnDestroy ()
		{
			SpriteAnimator.EventAnimationComplete -= OnAnimationComplete;
		}
		
		private void OnEnable ()
		{
			IsIdle = true;
			
			if (Meat != null)
				Meat.SetActive (true);
			
			if (BigShadow != null)
				BigShadow.SetActive (true);
			
			if (SmallShadow != null)
				SmallShadow.SetActive (false);
		}
		
		/// <summary>
		/// Unlike OnEnable, disabling also hides the big shadow, leaving only the meat active.
		/// </summary>
		private void OnDisable ()
		{
			IsIdle = true;
			
			if (Meat != null)
				Meat.SetActive (true);
			
			if (BigShadow != null)
				BigShadow.SetActive (false);
			
			if (SmallShadow != null)
				SmallShadow.SetActive (false);
		}
		
		/// <summary>
		/// The countdown only runs while idle, so it freezes during a win or fail sequence; if it
		/// starts at 0 (both times 0) no idle action ever plays.
		/// </summary>
		private void Update ()
		{
			if (IdleActionCoundown > 0)
			{
				if (IsIdle)
				{
					IdleActionCoundown -= Time.deltaTime;
					
					if (IdleActionCoundown <= 0)
					{
						PlayIdleAction ();
						// The next wait is a random time in the range plus the animator's
						// AnimationLength, read just after PlayIdleAction.
						IdleActionCoundown = Random.Range (MinIdleActionTime, MaxIdleActionTime) + SpriteAnimator.AnimationLength;
					}
				}
			}
		}
		
		/// <summary>
		/// Fail runs parts 1 to 4 and win runs parts 1 and 2. After part 1 the meat is hidden; the
		/// big shadow shows during fail part 2 and win part 2, no shadow during fail part 3, and
		/// the small shadow during fail part 4. Idle actions never set CurrentAnimation. The final
		/// part clears it and completes the game after 1 s on fail or 3 s on win.
		/// </summary>
		private void OnAnimationComplete ()
		{
			if (CurrentAnimation == FailPart01Animation)
			{
				Meat.SetActive (false);
				BigShadow.SetActive (true);
				SmallShadow.SetActive (false);
				CurrentAnimation = FailPart02Animation;
				SpriteAnimator.Play (CurrentAnimation.Sprites, CurrentAnimation.PingPong, false);
			}
			else if (CurrentAnimation == FailPart02Animation)
			{
				Meat.SetActive (false);
				BigShadow.SetActive (false);
				SmallShadow.SetActive (false);
				CurrentAnimation = FailPart03Animation;
				SpriteAnimator.Play (CurrentAnimation.Sprites, CurrentAnimation.PingPong, false);
			}
			else if (CurrentAnimation == FailPart03Animation)
			{
				Meat.SetActive (false);
				BigShadow.SetActive (false);
				SmallShadow.SetActive (true);
				CurrentAnimation = FailPart04Animation;
				SpriteAnimator.Play (CurrentAnimation.Sprites, CurrentAnimation.PingPong, false);
			}
			else if (CurrentAnimation == FailPart04Animation)
			{
				LogUtil.D (this, "FailPart04Animation");
				CurrentAnimation = null;
				Invoke ("CompleteGame", 1f);
			}
			else if (CurrentAnimation == WinPart01Animation)
			{
				Meat.SetActive (false);
				BigShadow.SetActive (true);
				SmallShadow.SetActive (false);
				CurrentAnimation = WinPart02Animation;
				SpriteAnimator.Play (CurrentAnimation.Sprites, CurrentAnimation.PingPong, false);
			}
			else if (CurrentAnimation == WinPart02Animation)
			{
				LogUtil.D (this, "WinPart02Animation");
				CurrentAnimation = null;
				Invoke ("CompleteGame", 3f);
			}
		}
		
		private void CompleteGame ()
		{
			SuperBonusGame.CompleteGame ();
		}
		
		private void SelectAnimationAndPlay (List <UnitySlot.AnimationSequence> listOfSeq)
		{
			// Random.Range with ints excludes the upper bound, so any index from 0 to Count - 1
			// can be picked.
			UnitySlot.AnimationSequence animation = listOfSeq [Random.Range (0, listOfSeq.Count)];
			SpriteAnimator.Play (animation.Sprites, animation.PingPong, false);
		}
		
		private void PlayIdleAction ()
		{
			if (IdleActionAnimations.Count > 0)
				SelectAnimationAndPlay (IdleActionAnimations);
		}
		
		public void PlayWin ()
		{
			IsIdle = false;
			CurrentAnimation = WinPart01Animation;
			SpriteAnimator.Play (CurrentAnimation.Sprites, CurrentAnimation.PingPong, false);
		}
		
		public void PlayFail ()
		{
			IsIdle = false;
			CurrentAnimation = FailPart01Animation;
			SpriteAnimator.Play (CurrentAnimation.Sprites, CurrentAnimation.PingPong, false);
		}
	}
}
