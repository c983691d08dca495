/*
 * Shows the double-game info box: a waiting object, a loss object, a win object and one object per
 * risk step. A step counter starts at 1 on each enable and rises on each risk win or forward step,
 * and ResetState, called from Start and through CharacterAnimator, shows the matching step.
 */
using UnityEngine;
using UnitySlot;

namespace Slots.Scripts.UI.Slots.Garage
{
    public class DoubleInfoBoxAnimator : CharacterAnimator
    {
        public static bool DoubleActive = false;

        [SerializeField]
        private GameObject waitForPlayer;
        [SerializeField]
        private GameObject showWhenLoss;
        [SerializeField]
        private GameObject showWhenWin;
        [SerializeField]
        private GameObject[] stepRiskValues;

        private int curRiskValue = 1;

        /// <summary>
        /// Unity's first OnEnable leaves DoubleActive unset; every later enable sets it true, and
        /// nothing here sets it back.
        /// </summary>
        private bool skipFirstEnable = true;

        private void OnEnable()
        {
            curRiskValue = 1;
            if (!skipFirstEnable)
            {
                DoubleActive = true;
            }
            else
            {
                skipFirstEnable = false;
            }
        }

        private void Start()
        {
            ResetState();
        }

        private void SetStepRiskValue(int v)
        {
            // Only the object at index v - 1 stays active; e.g. v = 3 shows stepRiskValues[2], and
            // a v past the array length hides them all.
            for (int i = 0; i < stepRiskValues.Length; i++)
            {
                stepRiskValues[i].SetActive(i + 1 == v);
            }
        }

        public override void RiskWinAnimate()
        {
            LogUtil.D("DoubleInfoBoxAnimator RiskWinAnimate");
            waitForPlayer.SetActive(false);
            showWhenLoss.SetActive(false);
            showWhenWin.SetActive(true);
            // The step objects are not refreshed here; the new value appears at the next
            // ResetState.
            curRiskValue++;
        }

        public override void RiskLoseAnimate()
        {
            waitForPlayer.SetActive(false);
            showWhenLoss.SetActive(true);
            showWhenWin.SetActive(false);
            LogUtil.D("DoubleInfoBoxAnimator RiskLoseAnimate");
        }

        public override void ResetState()
        {
            LogUtil.D("DoubleInfoBoxAnimator ResetState");
            waitForPlayer.SetActive(true);
            showWhenLoss.SetActive(false);
            showWhenWin.SetActive(false);
            SetStepRiskValue(curRiskValue);
        }

        public override void RiskWinForward()
        {
            UnitySlot.SoundManager.Instance.Play("risk:forward");
            curRiskValue++;
            LogUtil.D("DoubleInfoBoxAnimator RiskWinForward");
        }
    }
}
