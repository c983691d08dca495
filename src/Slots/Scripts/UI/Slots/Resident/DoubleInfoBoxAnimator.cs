/*
 * Switches the risk-game info box between a waiting panel and a loss panel, and fills every prize
 * label with twice the current total win.
 */
using UnityEngine;
using UnitySlot;

namespace Slots.Scripts.UI.Slots.Resident
{
    /// <summary>
    /// 绑定9042-risk_mani
    /// </summary>
    public class DoubleInfoBoxAnimator : CharacterAnimator
    {
        [SerializeField]
        private GameObject waitForPlayer;

        [SerializeField]
        private GameObject showWhenLoss;

        [SerializeField]
        private UILabel[] winPrizes;

        /// <summary>
        /// A forward win shows the waiting panel again, the same as a plain win.
        /// </summary>
        public override void RiskWinForward()
        {
            RiskWinAnimate();
        }

        public override void RiskLoseAnimate()
        {
            waitForPlayer.SetActive(false);
            showWhenLoss.SetActive(true);
        }

        public override void RiskWinAnimate()
        {
            waitForPlayer.SetActive(true);
            showWhenLoss.SetActive(false);
        }

        private void DoubleNextStepMessage()
        {
            // A total win of 50 shows the formatted value 100 followed by " ?".
            foreach (var item in winPrizes)
                item.text = StringUtil.FormatMoney(GameState.CurrentGame.TotalWinScore * 2) + " ?";
        }

        public override void ResetState()
        {
            foreach (var item in winPrizes)
                item.text = StringUtil.FormatMoney(GameState.CurrentGame.TotalWinScore * 2) + " ?";

            waitForPlayer.SetActive(true);
            showWhenLoss.SetActive(false);
        }
    }
}
