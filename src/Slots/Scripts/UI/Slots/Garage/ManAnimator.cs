/*
 * Animates the man character by setting the Animator integer "state" from the State enum, and
 * forwards each risk call to a list of child CharacterAnimators so one call reaches them all.
 * ResetState also returns the man to idle before resetting the children.
 */
using UnityEngine;

using System;
using Random = UnityEngine.Random;

using TimeSpan = System.TimeSpan;
using UnitySlot;

namespace Slots.Scripts.UI.Slots.Garage
{
    public class ManAnimator : CharacterAnimator
    {
        /// <summary>
        /// The values are cast to int for the Animator, so Idle is 0, Idle1 1 and Win 2, and
        /// reordering them changes the numbers sent; Idle1 is never set by this class.
        /// </summary>
        enum State
        {
            Idle,
            Idle1,
            Win
        };

        [SerializeField]private Animator manAnimator;

        [SerializeField] private CharacterAnimator[] childAnimators;

        void OnEnable()
        {
            SetState(State.Idle);
        }

        void Start()
        {
            SetState(State.Idle);
        }

        private void SetState(State state)
        {
            // A missing Animator is skipped through Unity's object-to-bool check.
            if (manAnimator)
            {
                manAnimator.SetInteger("state", (int)state);    
            }
        }

        public void WinMessage()
        {
            SetState(State.Win);
        }

        void Update()
        {
        }

        public override void RiskWinAnimate()
        {
            foreach (var childAnimator in childAnimators)
            {
                childAnimator.RiskWinAnimate();
            }
        }

        public override void RiskLoseAnimate()
        {
            foreach (var childAnimator in childAnimators)
            {
                childAnimator.RiskLoseAnimate();
            }
        }

        public override void ResetState()
        {
            SetState(State.Idle);

            foreach (var childAnimator in childAnimators)
            {
                childAnimator.ResetState();
            }
        }

        public override void RiskWinForward()
        {
            foreach (var childAnimator in childAnimators)
            {
                childAnimator.RiskWinForward();
            }
        }
    }
}
