using UnityEngine;
using System.Collections;
using UnitySlot;

namespace Sharky
{
    /// <summary>
    /// Risk sound controler.
    /// </summary>
    public class RiskSoundControler : MonoBehaviour
    {
        /// <summary>
        /// Set in Start so the start sound plays only when the object is enabled again, not when it
        /// is first enabled.
        /// </summary>
        bool started;

        /// <summary>
        /// Start this instance.
        /// </summary>
        void Start()
        {
            started = true;
        }

        /// <summary>
        /// Raises the enable event.
        /// </summary>
        void OnEnable()
        {
            if (started)
            {
                SoundManager.Instance.Play("risk:start");
            }
        }

        /// <summary>
        /// Plaies the wait sound on enable.
        /// </summary>
        /// <returns>The wait sound on enable.</returns>
        IEnumerator PlayWaitSoundOnEnable()
        {
            yield return new WaitForEndOfFrame();

            SoundManager.Instance.Play("risk:wait");
        }

        /// <summary>
        /// Doubles the next step message.
        /// </summary>
        public void DoubleNextStepMessage()
        {
            SoundManager.Instance.Play("risk:wait");
        }

        /// <summary>
        /// Plaies the throw sound.
        /// </summary>
        public void PlayThrowSound()
        {
            // The throw itself plays no sound here; it only stops the waiting loop.
            SoundManager.Instance.Stop("risk:wait");
        }

        /// <summary>
        /// Sound for Risk Wins.
        /// </summary>
        public void DoubleWinMessage()
        {
            SoundManager.Instance.Play("risk:win");
        }
    }
}
