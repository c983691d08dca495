/*
 * Plays the risk-game hero's animations by setting an integer "state" on the active figure, and
 * passes each win, loss, reset and forward call on to an optional sub-animator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnitySlot;

namespace Slots.Scripts.UI.Slots.Resident
{
    /// <summary>
    /// 绑定9042-risk_hero
    /// </summary>
    public class DoubleManAnimator : CharacterAnimator
    {
        [SerializeField]
        private Animator[] mans;

        [SerializeField]
        private CharacterAnimator subAnimator;

        private int actualMan = 0;
        private bool firstOnEnableSound = false;

        private void OnEnable()
        {
            // Enabling always selects figure variant 1 and hides the other one.
            actualMan = 1;
            mans[actualMan].gameObject.SetActive(true);
            mans[1 - actualMan].gameObject.SetActive(false);
            // The integer range gives idle state 1 or 2.
            PlayAnimation(UnityEngine.Random.Range(1, 3));
            if (!firstOnEnableSound)
            {
                firstOnEnableSound = true;
            }
        }

        Animator GetActualMan()
        {
            return mans[actualMan];
        }
        public override void RiskWinAnimate()
        {
            // Win (4), lose (3) and forward (5) keep their state instead of going back to 0, and
            // start after a 0.5 s pause.
            PlayAnimation(4, false, true);
            if (subAnimator != null)
                subAnimator.RiskWinAnimate();
        }

        public override void RiskLoseAnimate()
        {
            PlayAnimation(3, false, true);
            if (subAnimator != null)
                subAnimator.RiskLoseAnimate();
        }

        public override void ResetState()
        {
            PlayAnimation(UnityEngine.Random.Range(1, 3));
            if (subAnimator != null)
                subAnimator.ResetState();
        }

        public override void RiskWinForward()
        {
            PlayAnimation(5, false, true);
            SoundManager.Instance.Play("risk:win");
            if (subAnimator != null)
                subAnimator.RiskWinForward();
        }

        protected virtual void DoubleNextStepMessage()
        {
            PlayAnimation(UnityEngine.Random.Range(1, 3));
        }
        private void PlayAnimation(int state, bool returnStateToZero = true, bool pauseBefore = false)
        {
            // Unity can't start a coroutine on an inactive object, so while it is hidden the call
            // does nothing.
            if (!gameObject.activeSelf)
            {
                return;
            }
            StartCoroutine(PlayAnimationCoroutine(state, returnStateToZero, pauseBefore));
        }

        /// <summary>
        /// Sets the state and, unless told to hold it, returns it to 0 after half a second so the
        /// clip plays once.
        /// </summary>
        private IEnumerator PlayAnimationCoroutine(int state, bool returnStateToZero, bool pauseBefore)
        {
            if (pauseBefore)
            {
                yield return new WaitForSeconds(0.5f);
            }

            GetActualMan().SetInteger("state", state);
            yield return new WaitForSeconds(0.5f);
            if (returnStateToZero)
            {
                GetActualMan().SetInteger("state", 0);
            }
        }
    }
}
