/*
 * Plays risk-round sounds: "risk:start" on every enable after the first, "risk:wait" on each next
 * step, stopping "risk:wait" on a throw, and "risk:win" on a double win.
 */
using System.Collections;
using UnityEngine;
using UnitySlot;

public class RiskSoundControler : MonoBehaviour
{
    bool started;

    void Start()
    {
        started = true;
    }

    void OnEnable()
    {
        // OnEnable runs before Start on first activation, so started is still false then and the
        // start sound plays only on later enables.
        if (started)
        {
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
