/*
 * Relays the granny's animation events to the Granny_Animation_Logic on the parent object, which
 * clears the bool of the Platok, Sleep or Finger clip that ended.
 */
using UnityEngine;

namespace Slots.Scripts.UI.Slots.Keks {
public class Granny_Animation_Events : MonoBehaviour
{

    private Granny_Animation_Logic grannyLogic;

	void Awake () {
        grannyLogic = transform.parent.GetComponent<Granny_Animation_Logic>();
	}

    public void Platok_Finished() {
        grannyLogic.Platok_Finished();
    }

    public void Sleep_Finished() {
        grannyLogic.Sleep_Finished();
    }

	public void Finger_Finished() {
		grannyLogic.Finger_Finished ();
	}
}
}
