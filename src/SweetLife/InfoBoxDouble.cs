/*
 * Shows what the gamble round would pay next: twice the current total win, e.g. 50 shows 100.
 */
using UnityEngine;
using UnSlot = UnitySlot;

namespace SweetLife
{
	public class InfoBoxDouble : MonoBehaviour {
	    public GameObject infoRoot;
	    public UILabel DoubleToValue;

	    private bool firstStep = true;

	    void Awake()
		{
			ResetState ();
		}

	    void OnEnable()
	    {
	        ShowNextDouble();
	    }

        void OnDisable()
        {
            firstStep = true;
        }

	    /// <summary>
	    /// The first step after enabling is skipped because OnEnable already showed the value;
	    /// later steps refresh it after 3 seconds.
	    /// </summary>
	    void DoubleNextStepMessage()
	    {
	        if (!firstStep) {
	            Invoke("ShowNextDouble", 3);
	        }

	        firstStep = false;
	    }

	    void ShowNextDouble()
	    {
	        ShowDouble(UnitySlot.GameState.CurrentGame.TotalWinScore * 2);
	    }

	    public void ShowDouble(double value)
	    {
	        DoubleToValue.text = StringUtil.FormatMoney(value, false);
	        infoRoot.SetActive(true);
	        DoubleToValue.enabled = true;
	    }

		public void ResetState()
		{
            infoRoot.SetActive(false);
			DoubleToValue.enabled = false;
		}
	}
}
