/*
 * At start, when the active scene name begins with "Slotmenu", broadcasts DisableAutoplayMessage
 * to the object tagged SlotMenuGameContainer, then fills Body with the localized new-level text
 * formatted with the current level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UI.Gamehall
{
	public class NewLevelDemoPopupController : BaseController
	{
		
		public UILabel Body;

		private void Start() {
			string activeSceneName = SceneManager.GetActiveScene().name;
			
			if (activeSceneName.StartsWith("Slotmenu")) {
				GameObject gameCont = GameObject.FindGameObjectWithTag("SlotMenuGameContainer");

				if (gameCont != null) {
					gameCont.BroadcastMessage("DisableAutoplayMessage", SendMessageOptions.RequireReceiver);
				}
			}

			if (Body != null) {
				Body.text = string.Format(Localization.Get("popup_new_level_demo_body"), session.CurrentLevel);
			}
		}
	}
}
