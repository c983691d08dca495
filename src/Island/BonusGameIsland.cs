/*
 * Swaps the island sprite to match the bonus level: each EventLevelChange shows Levels[level], and
 * a level past the end of the array leaves the current sprite in place.
 */
using UnityEngine;

namespace Island
{
	public class BonusGameIsland : MonoBehaviour
	{
		public Sprite[] Levels;

		private SpriteRenderer SpriteRenderer;
		private BonusGame BonusGame;

		void Awake()
		{
			SpriteRenderer = GetComponent<SpriteRenderer>();
			BonusGame = gameObject.GetComponentInParent<BonusGame>();
			BonusGame.EventLevelChange += OnLevelChange;
		}

		void OnDestroy()
		{
			BonusGame.EventLevelChange -= OnLevelChange;
		}

		void OnLevelChange(int level, double score)
		{
			if (level < Levels.Length)
			{
				SpriteRenderer.sprite = Levels[level];
			}
		}
	}
}
