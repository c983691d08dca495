/*
 * Closes the popup that contains this button when clicked, naming it to PopupManager by the popup
 * object's name without Unity's "(Clone)" suffix.
 */
using UnityEngine;

public class ClosePopup : MonoBehaviour {
	public GameObject Popup;
	private GameObject PopupPanel;
	private GameObject CurrentPopup;
	private string CurrentName;

	void Start() {
		if ((bool)gameObject) {
			CurrentPopup = gameObject.transform.parent.gameObject;

			if ((bool)Popup) {
				CurrentPopup = Popup;
			}

			// Instantiated copies carry a suffix, so "Shop(Clone)" becomes "Shop".
			CurrentName = CurrentPopup.name.Replace("(Clone)", string.Empty);
			PopupPanel = CurrentPopup.transform.parent.gameObject;
			
			LogUtil.D("[ClosePopup] PopupPanel => " + PopupPanel);
		}
	}

	void OnClick() {
		PopupManager.Close(string.IsNullOrEmpty(CurrentName) ? transform.parent.name : CurrentName);
	}
}
