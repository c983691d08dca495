/*
 * Drives the risk-step character. On enable it takes the helmet state from MainAnimator, resets,
 * and shows the first risk-number sprite. Win and forward calls advance nextRiskIndex;
 * DoubleNextStepMessage copies it to currentRiskIndex and uses it to pick the sprite shown.
 */
using UnityEngine;
using UnitySlot;

namespace Monkey
{
    public class DoubleAnimator : CharacterAnimator
    {
        [SerializeField]
        private Sprite[] riskNumbers;
        [SerializeField]
        private SpriteRenderer riskNumberRenderer;
        /// <summary>
        /// Advanced by RiskWinAnimate and RiskWinForward, but shown only when DoubleNextStepMessage
        /// next runs.
        /// </summary>
        private int nextRiskIndex;
        private int currentRiskIndex;

        private Animator animator;

        private void OnEnable()
        {
            if (animator == null)
            {
                animator = GetComponent<Animator>();
            }

            animator.SetBool("helmet", MainAnimator.IsHelmetActive);
            animator.SetTrigger("Reset");

            nextRiskIndex = 0;

            DoubleNextStepMessage();
        }
		
		public override void RiskWinAnimate ()
        {
            animator.SetTrigger("Win");
            ++nextRiskIndex;
        }

        public override void RiskLoseAnimate ()
        {
            animator.SetTrigger("Lose");
        }

        public override void ResetState ()
        {
            animator.SetTrigger("Reset");
        }

        public override void RiskWinForward ()
        {
            animator.SetTrigger("Forward");
            ++nextRiskIndex;
        }

        /// <summary>
        /// An index past the end of riskNumbers leaves the current sprite unchanged.
        /// </summary>
        private void DoubleNextStepMessage()
        {
            currentRiskIndex = nextRiskIndex;
            if (currentRiskIndex < riskNumbers.Length)
            {
                riskNumberRenderer.sprite = riskNumbers[currentRiskIndex];
            }
        }
    }
}
