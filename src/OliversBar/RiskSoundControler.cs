/*
 * Plays the sounds of the risk screen: a start sound whenever the object is enabled again after
 * its first Start, a looping wait sound between steps, a win sound, and stopping the wait sound
 * when a throw happens.
 */
using UnitySlot;
using UnityEngine;
using System.Collections;

namespace OliversBar
{
    public class RiskSoundControler : MonoBehaviour
    {
        private bool started;

        private void Start()
        {
            started = true;
        }

        /// <summary>
        /// Unity runs the first OnEnable before Start, so "risk:start" is skipped on the first
        /// activation and plays on every later one.
        /// </summary>
        private void OnEnable()
        {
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
}
