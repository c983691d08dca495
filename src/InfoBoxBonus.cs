/*
 * Keeps a step coefficient and a running total. Add grows the step, and WinApply folds it into the
 * total and clears it. EndCoroutine pays the total out one unit per frame, adding the total bet to
 * the win bar for each unit, then calls postAction after 0.7 s.
 */
using System;
using UnityEngine;
using System.Collections;

using UnitySlot;
using static CommonHelper;

public class InfoBoxBonus : MonoBehaviour
{
	private double winCoef;
    private double winCoefFull;    

    [SerializeField]
    UILabel winLabel;
    [SerializeField]
    UILabel winFullLabel;

    public void Add(double coef)
    {
        winCoef = winCoef + coef;
        winLabel.text = winCoef.ToString();
        SoundManager.Instance.Play("bonus:showcoef");
    }

    public void WinApply()
    {
        winCoefFull = winCoefFull + winCoef;
        winFullLabel.text = winCoefFull.ToString();

        winCoef = 0;
        winLabel.text = winCoef.ToString();
        SoundManager.Instance.Play("bonus:showcoef");
    }

    public void ResetAll()
    {        
        winCoefFull = 0;
        winFullLabel.text = winCoefFull.ToString();

        winCoef = 0;
        winLabel.text = winCoef.ToString();
    }

    public System.Collections.IEnumerator EndCoroutine(System.Action postAction)
	{   

		// Fractions round up: a total of 2.5 pays three units and ends at -0.5.
		while(winCoefFull > 0)
		{		
			yield return new WaitForEndOfFrame();
            winCoefFull--;
            winFullLabel.text = winCoefFull.ToString();

            SoundManager.Instance.Play("bonus:move");
            CommonHelper.SlotMenuInfoBar.Win += GameState.CurrentGame.TotalBet;
		}  

		yield return new WaitForSeconds(0.7f);

		postAction();
	}


}
