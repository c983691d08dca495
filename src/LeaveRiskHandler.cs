/*
 * Stops the "risk:wait" sound whenever this component is enabled or receives a spin message.
 */
using UnitySlot;
using UnityEngine;

// ReSharper disable once CheckNamespace

public class LeaveRiskHandler : MonoBehaviour
{
    private void OnEnable()
    {
        SoundManager.Instance.Stop("risk:wait");
    }

    private void SpinMessage()
    {
        SoundManager.Instance.Stop("risk:wait");
    }
}
