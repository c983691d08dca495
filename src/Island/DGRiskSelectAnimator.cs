/*
 * Cycles red and black sprites on the risk selector until a choice is made. A click pauses the
 * cycle, passes the choice to DoubleGame and shows the chosen colour. A DoubleGame reset resumes
 * the cycle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnitySlot;

namespace Island
{
	public class DGRiskSelectAnimator : MonoBehaviour
	{
		public Sprite Red;
		public Sprite Black;

		private DoubleGame DoubleGame;
		private SpriteAnimator SpriteAnimator;
		private SpriteRenderer SpriteRenderer;
		private List<Sprite> Idle;
		private bool active;
		
		public void OnRedClick()
		{
			SpriteAnimator.Pause();
			DoubleGame.RedChoice();

			// active keeps the shown sprite from changing after the first click until OnReset sets
			// it again; the choice itself is still sent on every click.
			if (active)
			{
				SpriteRenderer.sprite = Red;
			}
			
			active = false;
		}

		public void OnBlackClick()
		{
			SpriteAnimator.Pause();
			DoubleGame.BlackChoice();

			if (active)
			{
				SpriteRenderer.sprite = Black;
			}

			active = false;
		}

		void Awake()
		{
			DoubleGame = GetComponentInParent<DoubleGame>();
			DoubleGame.EventReset += OnReset;

			SpriteAnimator = GetComponent<SpriteAnimator>();
			SpriteRenderer = GetComponent<SpriteRenderer>();
		}

		void Start()
		{
			Idle = new List<Sprite>();
			Idle.Add(Red);
			Idle.Add(Black);
			active = true;
			SpriteAnimator.Play(Idle, false, true);
		}

		void OnDestroy()
		{
			DoubleGame.EventReset -= OnReset;
		}

		void OnReset()
		{
			active = true;
			
			SpriteAnimator.Resume();
		}
	}
}
