/*
 * Stops the risk wait sound when enabled and on each spin.
 */
using UnityEngine;
using UnitySlot;

public class StopDoubleSound : MonoBehaviour
{
    void OnEnable()
    {
        SoundManager.Instance.Stop("risk:wait");
    }

    void SpinMessage()
    {
        SoundManager.Instance.Stop("risk:wait");
    }
}
