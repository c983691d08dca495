using UnityEngine;

namespace Slots.Scripts.UI.Slots.Haunter
{
	public class DoubleInfoBoxController : MonoBehaviour {
		
        // Wrong click / risk lose state is 1, base state is 0.
		public GameObject[] objState;

		// Use this for initialization
		void OnEnable () 
        {
            // Every time the box is enabled it starts from the base message, not the lose message.
            objState[0].SetActive(true);
            objState[1].SetActive(false);
		}

        // This function is triggered when player clicks on the wrong risk card.
		public void DoubleLoseMessage()
		{
		    objState[0].SetActive(false);
		    objState[1].SetActive(true);
        }
	}
}
