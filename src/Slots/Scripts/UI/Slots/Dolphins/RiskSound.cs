/*
 * Plays "risk:good" on a double win message and "risk:lost" on a double lose message.
 */
using UnitySlot;
using UnityEngine;

namespace Slots.Scripts.UI.Slots.Dolphins
{
    public class RiskSound : MonoBehaviour
    {
        private void DoubleWinMessage()
        {
            SoundManager.Instance.Play("risk:good");
        }

        private void DoubleLoseMessage()
        {
            SoundManager.Instance.Play("risk:lost");
        }
    }
}
