/*
 * Animates one part of a character with sprite sequences. The part listens to the parent
 * MainGameAnimator's risk and reset events and plays a random sequence from the matching list.
 * Between commands it loops on animation completion. Once the countdown has run out it plays an
 * idle action and restarts the countdown; otherwise it plays idle.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnitySlot
{
    [System.Serializable]
    public class AnimationSequence
    {
        public bool PingPong;
        public List<Sprite> Sprites = new List<Sprite>();
    }

    public class MainGameAnimatorPart : MonoBehaviour
    {
        private MainGameAnimator MainGameAnimator;
        private SpriteAnimator SpriteAnimator;

        /// <summary>
        /// Decremented every frame and initially 0, so the first completed animation triggers an
        /// idle action.
        /// </summary>
        private float IdleActionCoundown;
        public float MinIdleActionTime = 6;
        public float MaxIdleActionTime = 8;

        public List<AnimationSequence> Idle = new List<AnimationSequence>();
        public List<AnimationSequence> IdleAction = new List<AnimationSequence>();
        public List<AnimationSequence> RiskWin = new List<AnimationSequence>();
        public List<AnimationSequence> RiskLoose = new List<AnimationSequence>();
        public List<AnimationSequence> ResetState = new List<AnimationSequence>();

        void Awake()
        {
            // Both components must be found here, since Awake uses them at once. OnDestroy removes
            // the same handlers.
            MainGameAnimator = gameObject.GetComponentInParent<MainGameAnimator>();
            MainGameAnimator.EventResetState += PlayResetState;
            MainGameAnimator.EventRiskLoose += PlayRiskLose;
            MainGameAnimator.EventRiskWin += PlayRiskWin;
            MainGameAnimator.EventRiskWinForward += PlayRiskWinForward;

            SpriteAnimator = GetComponent<SpriteAnimator>();
            SpriteAnimator.EventAnimationComplete += OnAnimationComplete;
        }

        void OnDestroy()
        {
            MainGameAnimator.EventResetState -= PlayResetState;
            MainGameAnimator.EventRiskLoose -= PlayRiskLose;
            MainGameAnimator.EventRiskWin -= PlayRiskWin;
            MainGameAnimator.EventRiskWinForward -= PlayRiskWinForward;

            SpriteAnimator.EventAnimationComplete -= OnAnimationComplete;
        }

        void Start()
        {
            PlayIdle();
        }

        void Update()
        {
            IdleActionCoundown -= Time.deltaTime;
        }

        private void OnAnimationComplete()
        {
            if (IdleActionCoundown <= 0)
            {
                PlayIdleAction();
                // For example, Min 6, Max 8, a random 7.2 and an AnimationLength of 1.5 give 8.7
                // s. The length is read right after the new sequence starts.
                IdleActionCoundown = Random.Range(MinIdleActionTime, MaxIdleActionTime) + SpriteAnimator.AnimationLength;
            }
            else
            {
                PlayIdle();
            }
        }

        private void SelectAnimationAndPlay(List<AnimationSequence> listOfSeq)
        {
            // The integer Random.Range excludes its upper bound, so any index up to Count-1 can be
            // picked. An empty list would throw, which is why every caller checks Count first.
            AnimationSequence item = listOfSeq[Random.Range(0, listOfSeq.Count)];
            SpriteAnimator.Play(item.Sprites, item.PingPong);
        }

        private void PlayIdle()
        {
            if (Idle.Count > 0)
            {
                SelectAnimationAndPlay(Idle);
            }
        }

        private void PlayIdleAction()
        {
            if (IdleAction.Count > 0)
            {
                SelectAnimationAndPlay(IdleAction);
            }
            else
            {
                // Falls back to idle when no idle actions are configured.
                PlayIdle();
            }
        }

        private void PlayRiskWin()
        {
            if (RiskWin.Count > 0)
            {
                SelectAnimationAndPlay(RiskWin);
            }
        }

        private void PlayRiskLose()
        {
            if (RiskLoose.Count > 0)
            {
                SelectAnimationAndPlay(RiskLoose);
            }
        }

        private void PlayResetState()
        {
            if (ResetState.Count > 0)
            {
                SelectAnimationAndPlay(ResetState);
            }
        }

        /// <summary>
        /// Forward wins reuse the RiskWin sequences.
        /// </summary>
        private void PlayRiskWinForward()
        {
            if (RiskWin.Count > 0)
            {
                SelectAnimationAndPlay(RiskWin);
            }
        }
    }
}
