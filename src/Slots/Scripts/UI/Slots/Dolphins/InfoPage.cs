/*
 * Keeps the paytable labels in step with the current bet and line count. Start fills them once,
 * and later re-enables and the bet, max bet and lines messages refill them. Each refill reads
 * GameState.CurrentGame and writes RewardInfo payouts, highest count first, into the label arrays.
 */
using UnitySlot;
using UnityEngine;

namespace Slots.Scripts.UI.Slots.Dolphins
{
    /// <summary>
    /// Paytable page: fills each label group with payouts for a symbol id at the bet and twice it,
    /// scaled by the active line count for scatters only.
    /// </summary>
    public class InfoPage : MonoBehaviour
    {
        [SerializeField]
        private UILabel[] scatter;

        [SerializeField]
        private UILabel[] dolphin;

        [SerializeField]
        private UILabel[] scatAndCrab;

        [SerializeField]
        private UILabel[] scatAndCrab2;

        [SerializeField]
        private UILabel[] seaHorse;

        [SerializeField]
        private UILabel[] seaHorse2;

        [SerializeField]
        private UILabel[] fishes;

        [SerializeField]
        private UILabel[] fishes2;

        [SerializeField]
        private UILabel[] AK;

        [SerializeField]
        private UILabel[] AK2;

        [SerializeField]
        private UILabel[] QJ10;

        [SerializeField]
        private UILabel[] QJ102;

        [SerializeField]
        private UILabel[] NINE;

        [SerializeField]
        private UILabel[] NINE2;

        private RewardInfo rewardInfo;

        /// <summary>
        /// Unity calls OnEnable before Start, so the first enable only creates rewardInfo and Start
        /// does the first fill; later enables refill the labels directly.
        /// </summary>
        private void OnEnable()
        {
            if(rewardInfo == null)
            {
                rewardInfo=new RewardInfo();
            }
            else
            {
                Set();
            }
        }

        private void Start()
        {
            Set();
        }

        private void BetMessage(int i)
        {
            Set();
        }

        private void MaxBetMessage(int i)
        {
            Set();
        }

        private void LinesMessage(int i)
        {
            Set();
        }

        private void Set()
        {
            // The bet is cast to int, so any fractional part is dropped before the payouts are
            // multiplied.
            var bet=(int)GameState.CurrentGame.Bet;

            var lines=GameState.CurrentGame.Lines;

            SetValues(rewardInfo.GetInfoLabel(11,bet,lines),dolphin);
            SetValues(rewardInfo.GetInfoLabel(12,bet,lines),scatAndCrab);
            // The "2" label groups hold the same symbol at double bet. For example, at bet 1 symbol 9
            // gives 400/100/20 and 800/200/40.
            SetValues(rewardInfo.GetInfoLabel(12,bet * 2,lines),scatAndCrab2);
            // Symbol 13 is the scatter, so its payouts are also multiplied by the line count: at
            // bet 2 with 10 lines, the top value is 500 * 2 * 10 = 10000.
            SetValues(rewardInfo.GetInfoLabel(13,bet,lines),scatter);
            SetValues(rewardInfo.GetInfoLabel(9,bet,lines),seaHorse);
            SetValues(rewardInfo.GetInfoLabel(9,bet * 2,lines),seaHorse2);
            SetValues(rewardInfo.GetInfoLabel(8,bet,lines),fishes);
            SetValues(rewardInfo.GetInfoLabel(8,bet * 2,lines),fishes2);
            SetValues(rewardInfo.GetInfoLabel(6,bet,lines),AK);
            SetValues(rewardInfo.GetInfoLabel(6,bet * 2,lines),AK2);
            SetValues(rewardInfo.GetInfoLabel(4,bet,lines),QJ10);
            SetValues(rewardInfo.GetInfoLabel(4,bet * 2,lines),QJ102);
            SetValues(rewardInfo.GetInfoLabel(1,bet,lines),NINE);
            SetValues(rewardInfo.GetInfoLabel(1,bet * 2,lines),NINE2);
        }

        private void SetValues(System.Collections.Generic.IList<long> values,UILabel[] labels)
        {
            if(values == null || labels == null)
            {
                return;
            }

            // Writes the smaller of the two counts; labels beyond the values keep their old text,
            // and only symbols with four ratios fill a fourth label.
            for(var i=0;i < values.Count && i < labels.Length;i++)
            {
                labels[i].text=values[i].ToString();
            }
        }
    }
}
