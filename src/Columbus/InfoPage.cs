namespace Columbus
{
    using UnityEngine;
    using UnitySlot;

    public class InfoPage : MonoBehaviour
    {
        [SerializeField]
        private UILabel oneTwo;

        [SerializeField]
        private UILabel threeFourFive;

        [SerializeField]
        private UILabel six;

        [SerializeField]
        private UILabel seven;

        [SerializeField]
        private UILabel eight;

        [SerializeField]
        private UILabel nine;

        private RewardInfo rewardInfo;

        /// <summary>
        /// OnEnable runs before Start. The first enable only creates the table, and Start fills the
        /// labels. Later enables refresh them.
        /// </summary>
        private void OnEnable()
        {
            if (this.rewardInfo == null)
            {
                this.rewardInfo = new RewardInfo();
            }
            else
            {
                this.Set();
            }
        }

        /*
            ******
            WARNING
            ******
            there is no any events for bet and lines change on Free Games scene
            so this class instance works correctly only in 
                reels scene -> on and jump to free games scene
            until back to reels scene
        */
        
        private void Start()
        {
            this.Set();
        }
        
        /// <summary>
        /// The message handlers below only refresh the labels. Their argument is not read.
        /// </summary>
        private void BetMessage(int i)
        {
            this.Set();
        }

        // need to update bets count in all places on free games scene
        private void MaxBetMessage(int i)
        {
            this.Set();
        }

        private void LinesMessage(int i)
        {
            this.Set();
        }

        private void Set()
        {
            int bet = (int)GameState.CurrentGame.Bet;
            int linesCount = GameState.CurrentGame.Lines;
            this.oneTwo.text = this.rewardInfo.GetInfoLabel(1, bet, linesCount);
            this.threeFourFive.text = this.rewardInfo.GetInfoLabel(3, bet, linesCount);
            this.six.text = this.rewardInfo.GetInfoLabel(6, bet, linesCount);
            this.seven.text = this.rewardInfo.GetInfoLabel(7, bet, linesCount);
            this.eight.text = this.rewardInfo.GetInfoLabel(8, bet, linesCount);
            this.nine.text = this.rewardInfo.GetInfoLabel(9, bet, linesCount);
        }
    }
}
