/*
 * Shows one label per completed level, holding that level's score. Also supplies BonusGame's
 * WinAnimation, which counts each shown label down while adding the total bet to the info bar's
 * win on every step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnitySlot;

namespace Island
{
	public class BonusGameLevelList : MonoBehaviour
	{
		public UILabel[] Levels;

		private BonusGame BonusGame;

		void Awake()
		{
			BonusGame = gameObject.GetComponentInParent<BonusGame>();
			BonusGame.EventLevelChange += OnLevelChange;

			BonusGame.WinAnimation = () => { return StartCoroutine(WinAnimation()); };
		}

		void OnDestroy()
		{
			BonusGame.EventLevelChange -= OnLevelChange;
		}

		void OnLevelChange(int level, double score)
		{
			var i = Levels.Length;

			while (--i > -1)
			{
				var item = Levels[i];

				// Level is a count of completed levels, so level 3 writes the score into label 2
				// and shows labels 0 to 2.
				if (i == level - 1)
				{
					item.text = score.ToString();
				}

				item.gameObject.SetActive(i < level);
			}
		}

		private IEnumerator WinAnimation()
		{
			for (int i = 0; i < Levels.Length; i++)
			{
				var item = Levels[i];

				if (item.gameObject.activeSelf)
				{
					var total = int.Parse(Levels[i].text);
					var value = total;

					while (value-- > 0)
					{
						item.text = value.ToString();
						SoundManager.Instance.Play("move:num:bns");
						CommonHelper.SlotMenuInfoBar.Win += GameState.CurrentGame.TotalBet;
						// Waiting 1/total per step makes each label take about one second; e.g. 4
						// shows 3, 2, 1, 0 at 0.25 s each.
						yield return new WaitForSeconds(1f / total);
					}
				}
			}
		}
	}
}
