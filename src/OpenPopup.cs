/*
 * Opens the inspector-named popup on click, optionally only when no other popup is open.
 */
using UnityEngine;

public class OpenPopup : MonoBehaviour {
	#region Serialized props
		public string popupName;
		public PopupSource popupSource;
		public bool CheckOpenedPopup = true;
		#endregion
	
		private void OnClick() {
			LogUtil.D("[OpenPopup] OnClick: Popup name => " + popupName);
			
			// Proceeds when a name is set and either the open-popup check is off or no popup is
			// open.
			if (!string.IsNullOrEmpty(popupName) && (CheckOpenedPopup && !PopupManager.IsOpenedPopupExist() || !CheckOpenedPopup)) {
				if (popupSource.Equals(PopupSource.FromPopup)) {
					PopupManager.Instance.BroadcastMessage("SetPopupSource", "from_popup");
				}
				
				PopupManager.Open(popupName);				
			} else {
				LogUtil.D("[OpenPopup] OnClick: No name popup");
			}
		}
}
