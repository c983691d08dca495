/*
 * One pickable line of the bonus round. A click forwards its ID to BonusGame, and the Lock flag
 * blocks further clicks until Reset. Activate and Deactivate play the fish's win, fail or hide
 * animation and tween the fish by DeltaPosition over MoveTime seconds. Reset stops that tween,
 * puts the fish back at its start spot and shows the arrow again.
 */
using UnityEngine;
using UnitySlot;

namespace Island
{
	public class BonusGameLine : MonoBehaviour
	{
		public int ID;
		public Transform ManPosition;
		public BonusGameFishAnimator BonusGameFishAnimator;
		public GameObject Arrow;
		public Vector3 DeltaPosition;

		private BonusGame BonusGame;
		private Vector3 DefaultFishPosition;
		private TweenPosition CurrentTween;
		private bool Lock;
		private const float MoveTime = 2;

		void Awake()
		{
			BonusGame = GetComponentInParent<BonusGame>();
			// Captured once, so every Reset and tween target is measured from the same starting
			// spot.
			DefaultFishPosition = BonusGameFishAnimator.transform.localPosition;
		}

		public void Activate(bool win)
		{
			Lock = true;
			Arrow.SetActive(false);

			if (win)
			{
				BonusGameFishAnimator.Win();
			}
			else
			{
				BonusGameFishAnimator.Fail();
			}

			CurrentTween = TweenPosition.Begin(BonusGameFishAnimator.gameObject, MoveTime, DefaultFishPosition + DeltaPosition);
		}

		public void Deactivate()
		{
			Lock = true;
			Arrow.SetActive(false);
			BonusGameFishAnimator.Hide();
			CurrentTween = TweenPosition.Begin(BonusGameFishAnimator.gameObject, MoveTime, DefaultFishPosition + DeltaPosition);
		}

		public void Reset()
		{
			Lock = false;

			if (CurrentTween != null)
			{
				CurrentTween.enabled = false;
			}

			BonusGameFishAnimator.transform.localPosition = DefaultFishPosition;
			BonusGameFishAnimator.Show();
			Arrow.SetActive(true);
		}

		private void OnClick()
		{
			if (Lock) return;

			Lock = true;
			BonusGame.LineSelected(ID);
		}
	}
}
