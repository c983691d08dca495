using System.Collections;
using UnityEngine;
using UnitySlot;

namespace JustJewels {

public class RiskSoundControler : MonoBehaviour
{
    private bool started;
    
	void Start () 
	{
	    started = true;
	}

    /// <summary>
    /// Executed when the risk popup is turned on.
    /// </summary>

    void OnEnable()
    {
        // Play the start sound whenever the risk step is shown again.
        if (started)
        {
            // started is false during the first enable, because Start has not run yet, so the
            // start sound plays only from the second showing on.
            SoundManager.Instance.Play("risk:start");
        }
	}

    IEnumerator PlayWaitSoundOnEnable()
    {
        yield return new WaitForEndOfFrame();
        SoundManager.Instance.Play("risk:wait");
    }

	public void DoubleNextStepMessage()
    {
        SoundManager.Instance.Play("risk:wait");
    }
    
    public void PlayThrowSound()
    {
        SoundManager.Instance.Stop("risk:wait");
    }

    public void DoubleWinMessage()
    {
        SoundManager.Instance.Play("risk:win");
    }
}
}
