/*
 * Two small behaviours broadcast messages to the object tagged SlotMenuGameContainer, doing
 * nothing if it is absent.
 */
using UnityEngine;
using Core.Server;

public class OnSlotmenuLoaded : MonoBehaviour {

  void Start() {
    var gameContainer = GameObject.FindGameObjectWithTag("SlotMenuGameContainer");
    if (gameContainer != null) {
      gameContainer.BroadcastMessage("RestoreSlotState");
    }
  }
}

public class SetAutoplayButton : MonoBehaviour {

  void OnClick() {
    var session = SessionData.Instance;
    if (session.IsAutoplayWasStopped) {
      var gameContainer = GameObject.FindGameObjectWithTag("SlotMenuGameContainer");
      // The stopped flag is cleared only when the message goes out, so a later click retries.
      if (gameContainer != null && !session.IsLevelChanged) {
        gameContainer.BroadcastMessage("AutoplayMessage");
        session.IsAutoplayWasStopped = false;
      }
    }
  }

}
