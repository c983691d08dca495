/*
 * Plays red or black throws on an Animator. Each throw picks a random result from the chosen
 * color's array, plays its state and returns its history icon. GetRandomIcon picks a color with
 * equal odds and returns an icon without animating. ResetState and DoubleNextStepMessage both play
 * the reset state.
 */
using UnityEngine;

namespace UnitySlot
{
    public class RedBlackAnimator : RedBlackAnimatorBase
    {
        [SerializeField]
        protected RiskResult[] redResults;

        [SerializeField]
        protected RiskResult[] blackResults;

        [SerializeField]
        protected string resetStateName;

        private Animator animator;

        [System.Serializable]
        protected class RiskResult
        {
            public string AnimatorStateName;

            public Sprite IconForHistory;
        }

        void Awake()
        {
            animator = GetComponent<Animator>();
        }

        private Sprite ThrowDice(RiskResult[] possibleResults, bool playAnimation = true)
        {
            // The upper bound is exclusive, so every result can be picked; an empty array throws.
            int index = Random.Range(0, possibleResults.Length);
            RiskResult result = possibleResults[index];
            if (playAnimation)
            {
                animator.Play(result.AnimatorStateName);
            }

            return result.IconForHistory;
        }

        public override Sprite GetRandomIcon()
        {
            // Values above 0.5 pick red, otherwise black, giving about even odds.
            if (Random.value > 0.5f)
            {
                return ThrowDice(redResults, false);
            }
            else
            {
                return ThrowDice(blackResults, false);
            }
        }

        public override Sprite BlackThrow()
        {
            return ThrowDice(blackResults);
        }

        public override Sprite RedThrow()
        {
            return ThrowDice(redResults);
        }

        public override void ResetState()
        {
            animator.Play(resetStateName);
        }

        /// <summary>
        /// Same effect as ResetState, but private, so it is only reachable by a name-based call.
        /// </summary>
        private void DoubleNextStepMessage()
        {
            animator.Play(resetStateName);
        }
    }
}
