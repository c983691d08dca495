/*
 * Plays the risk game's sounds in response to messages: the start sound on each enable after Start
 * has run, the wait sound on each next step, the wait sound stopped on a throw, and a win sound.
 */
using UnitySlot;
using System.Collections;
using UnityEngine;

namespace SecretElixir
{
    public class RiskSoundControler : MonoBehaviour
    {
        /// <summary>
        /// False during the first OnEnable, which Unity runs before Start, so the first activation
        /// plays no start sound.
        /// </summary>
        private bool started = false;
        void Start()
        {
            started = true;
        }

        void OnEnable()
        {
            if(started)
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
