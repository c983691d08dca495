/*
 * Plays the spin-stop sound for every stop reel message, whatever reel key is passed.
 */
using UnitySlot;
using UnityEngine;

namespace Slots.Scripts.UI.Slots.Dolphins
{
    public class ReelStopSound : MonoBehaviour
    {
        [SerializeField]
        private int scatterIndex;

        private const int rowsNum=3;

        private void StopReelMessage(int key)
        {
            var sound="main:spinstop";
            SoundManager.Instance.Play(sound);
        }
    }
}
