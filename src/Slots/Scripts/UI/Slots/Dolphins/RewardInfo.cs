/*
 * Holds the paytable: for each symbol id, a list of payout multipliers ordered from five of a kind
 * downward. It formats these as text or as numbers for a given bet, and multiplies scatter (13)
 * payouts by the line count.
 */
using System.Collections.Generic;
using UnitySlot;

namespace Slots.Scripts.UI.Slots.Dolphins
{
    public class RewardInfo
    {
        private Dictionary<int,List<int>> scoreRatio;

        private Dictionary<int,string> labels;

        public RewardInfo()
        {
            // Four-entry lists also pay for two of a kind; three-entry lists start paying at
            // three.
            scoreRatio=new Dictionary<int,List<int>>
            {
                {1,new List<int> {100,25,5,2}},
                {2,new List<int> {100,25,5}},
                {3,new List<int> {100,25,5}},
                {4,new List<int> {100,25,5}},
                {5,new List<int> {125,50,10}},
                {6,new List<int> {125,50,10}},
                {7,new List<int> {250,75,15}},
                {8,new List<int> {250,75,15}},
                {9,new List<int> {400,100,20}},
                {10,new List<int> {750,125,25,2}},
                {11,new List<int> {9000,2500,250,10}},
                {12,new List<int> {750,125,25,2}},
                {13,new List<int> {500,20,5,2}}
            };
        }

        public string GetLabel(int symbol,int bet,int linesCount)
        {
            var ratio=scoreRatio[symbol];

            var text=string.Empty;

            for(var i=0;i < ratio.Count;i++)
            {
                // For example, symbol 9 at bet 2 gives "5 - 800", "4 - 200" and "3 - 40"; a
                // newline follows every entry except index 3, so three-entry lists end with a
                // newline.
                text+=(5 - i).ToString() + " - " + ratio[i] * bet * (symbol == DolphinsHelper.SCATTER_SYMBOL ? linesCount : 1);

                if(i != 3)
                {
                    text+="\n";
                }
            }

            return text;
        }

        public IList<long> GetInfoLabel(int symbol,int bet,int linesCount)
        {
            var result=new List<long>();

            var ratio=scoreRatio[symbol];
            var text=string.Empty;

            long val=0;

            for(var i=0;i < ratio.Count;i++)
            {
                text+=ratio[i] * bet * (symbol == DolphinsHelper.SCATTER_SYMBOL ? linesCount : 1);

                // Each product is turned into a string and parsed back into a long, which gives
                // one value per ratio.
                long.TryParse(text,out val);

                result.Add(val);
                text=string.Empty;
            }

            return result;
        }

        public int GetMinLineLength(int symbol)
        {
            // Four ratios give a minimum of 2 and three ratios give 3.
            return 6 - scoreRatio[symbol].Count;
        }
    }
}
