/*
 * Fills the paytable labels from RewardInfo for symbol ids 1, 4, 6, 7, 8, 9 and 10, using the
 * current bet and line count, and refreshes them whenever it is enabled or the bet or lines
 * change. Unity runs OnEnable before Start on the first activation, so that first OnEnable only
 * creates rewardInfo and Start fills the labels; later enables refresh them directly.
 */
using UnityEngine;

namespace BookOfRa
{
    public class InfoPage : MonoBehaviour
    {
        [SerializeField]
        private UILabel oneTwoThree;

        [SerializeField]
        private UILabel fourFive;

        [SerializeField]
        private UILabel six;

        [SerializeField]
        private UILabel seven;

        [SerializeField]
        private UILabel eight;

        [SerializeField]
        private UILabel nine;

        [SerializeField]
        private UILabel scatter;

        RewardInfo rewardInfo;

        void OnEnable()
        {
            if (rewardInfo == null)
                rewardInfo = new RewardInfo();
            else
                Set();
        }

        void Start()
        {
            Set();
        }

        void BetMessage(int i)
        {
            Set();
        }

        void MaxBetMessage(int i)
        {
            Set();
        }

        void LinesMessage(int i)
        {
            Set();
        }

        /// <summary>
        /// Reads the bet and line count fresh from GameState on every call, so each label shows the
        /// payout for the current stake.
        /// </summary>
        void Set()
        {
            var bet = UnitySlot.GameState.CurrentGame.Bet;
            var linesCount = UnitySlot.GameState.CurrentGame.Lines;

            oneTwoThree.text = rewardInfo.GetInfoLabel(1, bet, linesCount);
            fourFive.text = rewardInfo.GetInfoLabel(4, bet, linesCount);
            six.text = rewardInfo.GetInfoLabel(6, bet, linesCount);
            seven.text = rewardInfo.GetInfoLabel(7, bet, linesCount);
            eight.text = rewardInfo.GetInfoLabel(8, bet, linesCount);
            nine.text = rewardInfo.GetInfoLabel(9, bet, linesCount);
            scatter.text = rewardInfo.GetInfoLabel(10, bet, linesCount);
        }
    }
}
