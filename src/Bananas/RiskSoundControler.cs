/*
 * Plays and stops the risk-game sounds. Start sets started, and Unity runs OnEnable before Start
 * on the first activation, so "risk:start" plays only when the object is enabled again later.
 */
using UnityEngine;
using System.Collections;
using UnitySlot;

namespace Bananas
{
    public class RiskSoundControler : MonoBehaviour
    {
        private bool started;

        void Start()
        {
            started = true;
        }
        
        void OnEnable()
        {
            if(started)
                SoundManager.Instance.Play("risk:start");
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

        /// <summary>
        /// Stops the waiting loop when a throw happens.
        /// </summary>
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
