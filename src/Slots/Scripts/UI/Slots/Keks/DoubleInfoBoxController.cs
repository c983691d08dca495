/*
 * Shows what doubling would pay: each label is set to twice the current TotalWinScore followed by
 * " ?", so a win of 150 shows 300. Enabling selects the first state object, and a lose message
 * switches to the second.
 */
using UnityEngine;

namespace Slots.Scripts.UI.Slots.Keks {
public class DoubleInfoBoxController : MonoBehaviour {

    public GameObject[] objState;
    [SerializeField]
    private UILabel[] doubleToValues;

	void OnEnable () {

		objState[0].SetActive (true);
		objState[1].SetActive (false);

        foreach(var uILabel in doubleToValues) {
            uILabel.text = StringUtil.FormatMoney(UnitySlot.GameState.CurrentGame.TotalWinScore * 2, false) + " ?";
        }
	}

	public void DoubleLoseMessage(){
		objState[0].SetActive (false);
		objState[1].SetActive (true);
	}

	/// <summary>
	/// A zero win leaves the labels at their last value.
	/// </summary>
	private void DoubleNextStepMessage() {

        if (UnitySlot.GameState.CurrentGame.TotalWinScore == 0) {
			return;
		}
        foreach (var uILabel in doubleToValues) {
            uILabel.text = StringUtil.FormatMoney (UnitySlot.GameState.CurrentGame.TotalWinScore * 2, false) + " ?";
        }
	}
}
}
