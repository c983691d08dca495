/*
 * Receives the cat's animation events and passes each one to the Cat_Animation_Logic on the parent
 * object, which clears the bool of the clip that finished.
 */
using UnityEngine;

namespace Slots.Scripts.UI.Slots.Keks {
public class Cat_Animation_Events : MonoBehaviour
{
	private Cat_Animation_Logic catLogic;
	
	void Awake() {
		catLogic = transform.parent.GetComponent<Cat_Animation_Logic> ();
	}

	public void Idle_Finished() {
		catLogic.Stop_Animation_Idle ();
	}

	public void Idle_2_Finished() {
		catLogic.Stop_Animation_Idle_2 ();
	}

	public void Sleep_Finished() {
		catLogic.Stop_Animation_Sleep ();
	}
}
}
