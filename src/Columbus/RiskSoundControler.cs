/*
 * Maps risk-game events to SoundManager cues: start on a later enable, a wait cue between steps
 * that a throw stops, and a win cue.
 */
namespace Columbus
{
    using System.Collections;
    using UnitySlot;
    using UnityEngine;

    /// <summary>
    /// Script created for control sounds in reels1.prefab prefab
    /// </summary>
    public class RiskSoundControler : MonoBehaviour
    {
        /// <summary>
        /// OnEnable runs before Start on first activation, so the start cue is skipped then and
        /// plays only on later enables.
        /// </summary>
        private bool started;

        private void Start()
        {
            started = true;
        }

        private void OnEnable()
        {
            if (started)
            {
                SoundManager.Instance.Play("risk:start");
            }
        }

        /// <summary>
        /// Invokes in the end of current frame!
        /// </summary>
        private IEnumerator PlayWaitSoundOnEnable()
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
