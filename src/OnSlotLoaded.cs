using UnityEngine;
using Core.Server;

public class OnSlotLoaded : MonoBehaviour {

  void Awake() {
    // The screen is kept awake while a slot is loaded.
    Screen.sleepTimeout = SleepTimeout.NeverSleep;  // disable sleep mode

    var gameContainer = GameObject.FindGameObjectWithTag("SlotMenuGameContainer");
    if (gameContainer != null) {
      var tran = gameObject.transform;
      tran.parent = gameContainer.transform;
      tran.localPosition = Vector3.zero;
      tran.localRotation = Quaternion.identity;
      // Parents the slot to the container at its origin.
      tran.localScale = new Vector3(101, 101, 100);             // scale a bit larger to overlay background transition to black
    }
  }
}
