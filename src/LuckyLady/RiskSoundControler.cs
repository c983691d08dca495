/*
 * Plays the sound cues of the risk game: a start sound on re-enable, a waiting loop between steps
 * that a throw stops, and a win sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnitySlot;

namespace LuckyLady
{
    public class RiskSoundControler : MonoBehaviour
    {
        private bool started;

        private void Start() { started = true; }
        /// <summary>
        /// OnEnable runs before Start on the first activation, so the start sound plays only on
        /// later re-enables.
        /// </summary>
        private void OnEnable()
        {
            if (started)
                SoundManager.Instance.Play("risk:start");
        }

        private IEnumerator PlayWaitSoundOnEnable()
        {
            yield return new WaitForEndOfFrame();
            SoundManager.Instance.Play("risk:wait");
        }

        /// <summary>
        /// Restarts the wait loop; PlayThrowSound stops it.
        /// </summary>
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
