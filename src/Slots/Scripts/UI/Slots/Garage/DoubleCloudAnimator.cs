/*
 * Shows the double-up risk result as a cloud animation. Each CharacterAnimator override writes one
 * State value to the cloud's state parameter, and ResetState hides the cloud again.
 */
using UnityEngine;
using UnitySlot;

namespace Slots.Scripts.UI.Slots.Garage
{
    public class DoubleCloudAnimator : CharacterAnimator
    {
        /// <summary>
        /// These values are written into the animator's state integer; Reset uses 0 as the neutral
        /// state.
        /// </summary>
        private enum State
        {
            Lose = 1,
            Win = 2,
            Forward = 3
        }

        #region Variables

        [SerializeField]
        private Animator cloud;

        #endregion

        #region Unity lifecycle

        private void Start()
        {
            ResetState();
        }

        /// <summary>
        /// Unity also calls a method named Reset in the editor when the component is added or
        /// reset.
        /// </summary>
        private void Reset()
        {
            // Reset all possible varianes
            cloud.SetInteger("state", 0);
            cloud.SetTrigger("Reset");
        }
        #endregion

        #region Change state functions

        /// <summary>
        /// Double cloud risk animate
        /// </summary>
        public override void RiskWinAnimate()
        {
            LogUtil.D("DoubleCloudAnimator RiskWinAnimate");
            PlayState(State.Win);
        }

        /// <summary>
        /// Risk lose animate
        /// </summary>
        public override void RiskLoseAnimate()
        {
            LogUtil.D("DoubleCloudAnimator RiskLoseAnimate");
            PlayState(State.Lose);
        }

        /// <summary>
        /// Reset to start
        /// </summary>
        public override void ResetState()
        {
            LogUtil.D("DoubleCloudAnimator ResetState");
            Reset();
            // Disable double cloud animation
            cloud.gameObject.SetActive(false);
        }

        /// <summary>
        /// Double win forward
        /// </summary>
        public override void RiskWinForward()
        {
            LogUtil.D("DoubleCloudAnimator RiskWinForward");
            PlayState(State.Forward);
        }

        /// <summary>
        /// Any next double step hides the cloud.
        /// </summary>
        public void DoubleNextStepMessage()
        {
            ResetState();
        }

        private void PlayState(State state)
        {
            cloud.gameObject.SetActive(true);
            // Resetting first returns the animator to state 0 with the Reset trigger, so a
            // repeated result replays from the start instead of staying in the previous clip.
            Reset();
            cloud.SetInteger("state", (int)state);
        }
        #endregion
    }
}
