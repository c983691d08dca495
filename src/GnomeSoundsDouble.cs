/*
 * Plays the risk win sound when the double game reports a win. The next-step and lose messages
 * play nothing.
 */
using UnityEngine;
using UnitySlot;

public class GnomeSoundsDouble : MonoBehaviour
{
    public void DoubleNextStepMessage()
    {

    }

    public void DoubleWinMessage()
    {
        SoundManager.Instance.Play("risk:win");
    }

    public void DoubleLoseMessage()
    {
    }
}
