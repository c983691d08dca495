/*
 * Fans BonusGame events out to every BonusGameLine found among the children at Awake. A resolved
 * pick activates the chosen line and deactivates the rest. A level change resets all lines for the
 * next pick. Completing all levels hides the lines, and a round reset shows them again.
 */
using UnityEngine;

namespace Island
{
	public class BonusGameLines : MonoBehaviour
	{
		private BonusGameLine[] Lines;
		private BonusGame BonusGame;

		void Awake()
		{
			Lines = gameObject.GetComponentsInChildren<BonusGameLine>();
			BonusGame = gameObject.GetComponentInParent<BonusGame>();
			BonusGame.EventLineSelected += OnLineSelected;
			BonusGame.EventLevelChange += OnLevelChange;
			BonusGame.EventCompleteAllLevels += OnCompleteAllLevels;
			BonusGame.EventReset += OnReset;
		}

		void OnDestroy()
		{
			BonusGame.EventLineSelected -= OnLineSelected;
			BonusGame.EventLevelChange -= OnLevelChange;
			BonusGame.EventCompleteAllLevels -= OnCompleteAllLevels;
			BonusGame.EventReset -= OnReset;
		}

		private void OnCompleteAllLevels()
		{
			var i = Lines.Length;

			while (--i > -1)
			{
				var line = Lines[i];
				line.gameObject.SetActive(false);
			}
		}

		private void OnReset()
		{
			var i = Lines.Length;

			while (--i > -1)
			{
				var line = Lines[i];
				line.gameObject.SetActive(true);
			}
		}

		private void OnLevelChange(int level, double score)
		{
			var i = Lines.Length;

			while (--i > -1)
			{
				var line = Lines[i];
				line.Reset();
			}
		}

		private void OnLineSelected(int line, bool win)
		{
			var i = Lines.Length;

			while (--i > -1)
			{
				var item = Lines[i];

				// Each line whose ID matches the pick is activated and gets the character moved to
				// it; every other line is deactivated.
				if (item.ID == line)
				{
					item.Activate(win);
					BonusGame.MoveCharacterToSelectedLine(item);
				}
				else
				{
					item.Deactivate();
				}
			}
		}
	}
}
