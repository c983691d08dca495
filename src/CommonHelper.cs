/*
 * Finds the slot controller and the slot menu info bar by scene tag on every property read,
 * returning null when no active object carries the tag or the object lacks the component.
 */
using UnityEngine;

public static class CommonHelper {
	public static SlotController SlotController {
		get {
			GameObject gameContainer = GameObject.FindGameObjectWithTag("SlotMenuGameContainer");
			if (gameContainer != null) {
				return gameContainer.GetComponent<SlotController>();
			}
			return null;
		}
	}

	public static SlotMenuInfoBar SlotMenuInfoBar {
		get {
			GameObject gameContainer = GameObject.FindGameObjectWithTag("InfoBarSlotMenu");
			if (gameContainer != null) {
				return gameContainer.GetComponent<SlotMenuInfoBar>();
			}
			return null;
		}
	}
}
