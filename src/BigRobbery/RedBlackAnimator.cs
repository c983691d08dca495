/*
 * Runs the red/black risk-game animation. SetLeft or SetRight records the chosen side, freezes the
 * main animator and raises its bool. A later BlackThrow or RedThrow turns that side into a win or
 * lose clip on the matching bag, followed by a delayed sound. ResetState puts the animator back to
 * speed 1, clears both bools and resets the last chosen bag, so a side must be chosen before each
 * throw.
 */
using UnityEngine;
using UnitySlot;
using Random = UnityEngine.Random;

namespace BigRobbery
{
	public class RedBlackAnimator : RedBlackAnimatorBase
	{
		[SerializeField]
		Animator animator;

		[SerializeField]
		Animator rightBag;

		[SerializeField]
		Animator leftBag;


		[SerializeField]
		SpriteRenderer arrows;


		void OnEnable()
		{
			SoundManager.Instance.Play("risk:wait");
		}

		/// <summary>
		/// Read by both throws, Win, Lose and ResetState. Left makes black the winning throw, and
		/// right makes red the winning throw.
		/// </summary>
		bool left;

		public void SetLeft()
		{
			left = true;

			ArrowLeft();

			// Speed 0 holds the current pose. Only ResetState sets it back to 1.
			animator.speed = 0;

			animator.SetBool("Left", true);
		}

		public void SetRight()
		{
			left = false;

			ArrowRight();

			animator.speed = 0;
			animator.SetBool("Right", true);
		}

		public void ArrowLeft()
		{
			arrows.flipX = false;
		}

		public void ArrowRight()
		{
			arrows.flipX = true;
		}

		public override Sprite BlackThrow()
		{
			if (left)
			{
				Win();
			}
			else
			{
				Lose();
			}

			// The result is shown through the bag clips, so no sprite is returned.
			return null;
		}

		public override Sprite RedThrow()
		{
			if (!left)
			{
				Win();
			}
			else
			{
				Lose();
			}

			return null;
		}

		void Win()
		{

			if (left)
			{
				leftBag.Play("win");
			}
			else
			{
				rightBag.Play("win");
			}

			// Invoke looks the method up by name, so renaming PlayRewardSound would silently drop
			// the sound.
			Invoke("PlayRewardSound", 0.2f);
		}

		void PlayRewardSound()
		{
			SoundManager.Instance.Play("reward");
		}

		void PlayLoseSound()
		{
			SoundManager.Instance.Play("risk:lose");
		}

		void Lose()
		{
			if (left)
			{
				leftBag.Play("lose");
			}
			else
			{
				rightBag.Play("lose");
			}

			Invoke("PlayLoseSound", 0.2f);
		}

		void DoubleNextStepMessage()
		{
			// This message only resets, which plays the reset clip on the bag used in the last
			// round.
			ResetState();
		}

		public override void ResetState()
		{
			animator.speed = 1;
			animator.SetBool("Left", false);
			animator.SetBool("Right", false);

			if (left)
			{
				leftBag.Play("reset");
			}
			else
			{
				rightBag.Play("reset");
			}
		}

	}
}
