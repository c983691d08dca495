/*
 * Keeps the last four double-game results and shows them in the List slots, newest first. Each
 * reveal records the colour and slides the strip by DeltaPosition over half a second. When that
 * tween finishes, or DoubleGame resets, the strip snaps back and the slots are redrawn from
 * History.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Island
{
	public class DGHistory : MonoBehaviour
	{
		public Vector3 DeltaPosition;
		public List<DGHistoryitem> List = new List<DGHistoryitem>();
		private const int MaxHistoryLength = 4;
		private DoubleGame DoubleGame;
		private Vector3 DefaultPosition;
		private List<bool> History = new List<bool>(); //true - red; false - black;
		private TweenPosition TweenPosition;

		void Awake()
		{
			DoubleGame = GetComponentInParent<DoubleGame>();
			DoubleGame.EventShowBlack += OnShowBlack;
			DoubleGame.EventShowRed += OnShowRed;
			DoubleGame.EventReset += OnReset;
			DoubleGame.EventMadeChoise += OnMadeChoise;

			DefaultPosition = transform.localPosition;
		}

		void OnDestroy()
		{
			DoubleGame.EventShowBlack -= OnShowBlack;
			DoubleGame.EventShowRed -= OnShowRed;
			DoubleGame.EventReset -= OnReset;
			DoubleGame.EventMadeChoise -= OnMadeChoise;
		}

		public void OnMadeChoise()
		{
		}

		void OnShowRed()
		{
			AddHistory(true);
			TweenPosition = TweenPosition.Begin(gameObject, 0.5f, DefaultPosition + DeltaPosition);
			TweenPosition.SetOnFinished(OnReset);
		}

		void OnShowBlack()
		{
			AddHistory(false);
			TweenPosition = TweenPosition.Begin(gameObject, 0.5f, DefaultPosition + DeltaPosition);
			TweenPosition.SetOnFinished(OnReset);
		}

		void OnReset()
		{
			if (TweenPosition != null)
			{
				TweenPosition.enabled = false;
			}

			transform.localPosition = DefaultPosition;

			var i = List.Count;
			// History is reversed only for the redraw so slot 0 gets the newest result; e.g. red,
			// black, black becomes black, black, red, and the second Reverse restores the order
			// entries were added in.
			History.Reverse();

			while (--i > -1)
			{
				var item = List[i];

				if (i < History.Count)
				{
					item.gameObject.SetActive(true);

					if (History[i])
					{
						item.SetRed();
					}
					else
					{
						item.SetBlack();
					}
				}
				else
				{
					item.gameObject.SetActive(false);
				}
			}

			History.Reverse();
		}

		void AddHistory(bool isRed)
		{
			History.Add(isRed);

			// Entries are dropped from the front, so the oldest goes once a fifth is added.
			while (History.Count > MaxHistoryLength)
			{
				History.RemoveAt(0);
			}
		}
	}
}
