/*
 * Toggles between the safe and door bonus screens. Each enable starts on the safe screen, and
 * returning to the main game hides both before notifying the SlotController in the parent.
 */
using UnityEngine;

namespace Island
{
	public class BonusGameSwitcher : MonoBehaviour
	{
		public GameObject SafeGame;
		public GameObject DoorGame;
		private SlotController SlotController;

		void OnEnable()
		{
			SlotController = GetComponentInParent<SlotController>();
			EnableSafeGame();
		}

		public void EnableSafeGame()
		{
			SafeGame.SetActive(true);
			DoorGame.SetActive(false);
		}

		public void EnableDoorGame()
		{
			SafeGame.SetActive(false);
			DoorGame.SetActive(true);
		}

		public void BackToMainGame()
		{
			SafeGame.SetActive(false);
			DoorGame.SetActive(false);

			SlotController.BonusGameEnded();
		}
	}
}
