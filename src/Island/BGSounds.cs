/*
 * Plays bonus-round sounds when the parent BonusGame raises its events: a win or lose cue when a
 * pick is resolved, and a landing cue once every level is complete.
 */
using UnityEngine;

namespace Island
{
	public class BGSounds : MonoBehaviour
	{
		private BonusGame BonusGame;

		void Awake()
		{
			BonusGame = GetComponentInParent<BonusGame>();
			BonusGame.EventLineSelected += OnLineSelected;
			BonusGame.EventCompleteAllLevels += OnCompleteAllLevels;
		}

		void OnDestroy()
		{
			BonusGame.EventLineSelected -= OnLineSelected;
			BonusGame.EventCompleteAllLevels -= OnCompleteAllLevels;
		}

		public void OnLineSelected(int line, bool win)
		{
			UnitySlot.SoundManager.Instance.Play("bonus:" + (win ? "win" : "lose"));
		}

		void OnCompleteAllLevels()
		{
			UnitySlot.SoundManager.Instance.Play("bonus:landing");
		}
	}
}
