/*
 * Plays the super bonus win or lose sound for every line outcome, whichever line was picked.
 */
using UnityEngine;

namespace Island
{
	public class SBGSounds : MonoBehaviour
	{
		private SuperBonusGame SuperBonusGame;

		private void Awake ()
		{
			SuperBonusGame = GetComponentInParent <SuperBonusGame> ();
			
			SuperBonusGame.EventLineSelected += OnLineSelected;
		}
		
		private void OnDestroy ()
		{
			SuperBonusGame.EventLineSelected -= OnLineSelected;
		}

		public void OnLineSelected (int line, bool win)
		{
			UnitySlot.SoundManager.Instance.Play ("sbonus:" + (win ? "win" : "lose"));
		}
	}
}
