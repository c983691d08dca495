/*
 * Animates the double-game hand. A red or black reveal from DoubleGame plays the matching sprite
 * sequence, and a reset puts back the sprite the renderer had at Awake.
 */
using UnityEngine;
using UnitySlot;

namespace Island
{
	public class DGHandAnimator : MonoBehaviour
	{
		public AnimationSequence ShowRed = new AnimationSequence();
		public AnimationSequence ShowBlack = new AnimationSequence();

		private DoubleGame DoubleGame;
		private SpriteAnimator SpriteAnimator;
		private SpriteRenderer SpriteRenderer;
		private Sprite DefaultSprite;
		
		void Awake()
		{
			DoubleGame = GetComponentInParent<DoubleGame>();
			DoubleGame.EventReset += OnReset;
			DoubleGame.EventShowRed += OnShowRed;
			DoubleGame.EventShowBlack += OnShowBlack;
			
			SpriteAnimator = GetComponent<SpriteAnimator>();
			SpriteRenderer = GetComponent<SpriteRenderer>();
			// Captured before any animation runs, so OnReset restores the scene's initial frame.
			DefaultSprite = SpriteRenderer.sprite;
		}

		void OnDestroy()
		{
			DoubleGame.EventReset -= OnReset;
			DoubleGame.EventShowRed -= OnShowRed;
			DoubleGame.EventShowBlack -= OnShowBlack;
		}

		void OnReset()
		{
			SpriteRenderer.sprite = DefaultSprite;
		}

		void OnShowRed()
		{
			SpriteAnimator.Play(ShowRed.Sprites, ShowRed.PingPong);
		}

		void OnShowBlack()
		{
			SpriteAnimator.Play(ShowBlack.Sprites, ShowBlack.PingPong);
		}
	}
}
