/*
 * Plays the risk round sounds: the wait sound on each new step, which is stopped for the throw,
 * and the win or lose sound 1.6 seconds after the result message.
 */
using System.Collections;
using UnityEngine;
using UnitySlot;

namespace Pirate
{
public class Shaker : MonoBehaviour
{
    private bool start;

    void OnEnable()
    {
        LogUtil.D("[Shaker] start => " + start);
    }

    private IEnumerator PlayWaitSoundOnEnable()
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
        SoundManager.Instance.Play("risk:open");
    }

    public void DoubleWinMessage()
    {        
        // Invoke finds Win and Lose by name, so renaming them breaks these calls.
        Invoke("Win", 1.6f);
    }

    public void DoubleLoseMessage()
    {        
        Invoke("Lose", 1.6f);
    }

    private void Win()
    {
        SoundManager.Instance.Play("risk:win");
    }

    private void Lose()
    {
        SoundManager.Instance.Play("risk:lose");
    }
}
}
