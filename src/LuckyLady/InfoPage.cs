/*
 * Fills the paytable labels of an info page with reward text for the current bet and line count.
 * It uses a RewardInfo that is created on the first enable. Each label is bound to one symbol id,
 * and a second set of X2 labels covers six of those ids. Start, every later enable and the bet,
 * max-bet and lines handlers all rebuild every label, so the page follows the player's settings.
 */
using UnityEngine;

using UnitySlot;

namespace LuckyLady {
    public class InfoPage : MonoBehaviour {

        [SerializeField]
        private UILabel one = null;
        [SerializeField]
        private UILabel two = null;
        [SerializeField]
        private UILabel five = null;
        [SerializeField]
        private UILabel seven = null;
        [SerializeField]
        private UILabel nine = null;
        [SerializeField]
        private UILabel ten = null;
        [SerializeField]
        private UILabel twelwe = null;
        [SerializeField]
        private UILabel scatter = null;

        [SerializeField]
        private UILabel oneX2 = null;
        [SerializeField]
        private UILabel twoX2 = null;
        [SerializeField]
        private UILabel fiveX2 = null;
        [SerializeField]
        private UILabel sevenX2 = null;
        [SerializeField]
        private UILabel nineX2 = null;
        [SerializeField]
        private UILabel tenX2 = null;

        private RewardInfo rewardInfo;

        /// <summary>
        /// On the very first enable only the helper is created. Unity runs Start after this first
        /// OnEnable and Start does the first fill, so Set never runs before the RewardInfo exists.
        /// </summary>
        void OnEnable() {
            if (rewardInfo == null) {
                rewardInfo = new RewardInfo();
            } else {
                Set();
            }
        }

        void Start() {
            Set();
        }

        /// <summary>
        /// The int argument is ignored; the labels are always recomputed from GameState.
        /// </summary>
        void BetMessage(int i) {
            Set();
        }

        void MaxBetMessage(int i) {
            Set();
        }

        void LinesMessage(int i) {
            Set();
        }

        private void Set() {
            // The bet is cast to int before it reaches RewardInfo, so a fractional bet such as 2.5
            // is labelled as 2.
            int bet = (int)UnitySlot.GameState.CurrentGame.Bet;
            int lines = UnitySlot.GameState.CurrentGame.Lines;
            one.text = rewardInfo.GetInfoLabel(1, bet, lines);
            two.text = rewardInfo.GetInfoLabel(2, bet, lines);
            five.text = rewardInfo.GetInfoLabel(5, bet, lines);
            seven.text = rewardInfo.GetInfoLabel(7, bet, lines);
            nine.text = rewardInfo.GetInfoLabel(9, bet, lines);
            ten.text = rewardInfo.GetInfoLabel(10, bet, lines);
            twelwe.text = rewardInfo.GetInfoLabel(12, bet, lines);
            // The scatter label uses id 13 and has no X2 counterpart.
            scatter.text = rewardInfo.GetInfoLabel(13, bet, lines);

            oneX2.text = rewardInfo.GetX2InfoLabel(1, bet, lines);
            twoX2.text = rewardInfo.GetX2InfoLabel(2, bet, lines);
            fiveX2.text = rewardInfo.GetX2InfoLabel(5, bet, lines);
            sevenX2.text = rewardInfo.GetX2InfoLabel(7, bet, lines);
            nineX2.text = rewardInfo.GetX2InfoLabel(9, bet, lines);
            tenX2.text = rewardInfo.GetX2InfoLabel(10, bet, lines);
        }
    }
}
