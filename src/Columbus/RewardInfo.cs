/*
 * Holds a fixed pay table for symbols 1 to 9 and formats it as text scaled by the bet. Each list
 * runs from the largest count down, so entry i pays for 5 - i matching symbols, and the list
 * length sets the shortest paying run.
 */
namespace Columbus
{
    using System.Collections.Generic;
    using UnitySlot;

    public class RewardInfo
    {
        private const int scatter = 10;
        private Dictionary<int, List<int>> scoreRatio;
        private Dictionary<int, string> labels;
        public RewardInfo()
        {
            this.scoreRatio = new Dictionary<int, List<int>>()
            {
                { 1, new List<int>() { 100, 20, 5 } },
                { 2, new List<int>() { 100, 25, 5 } },
                { 3, new List<int>() { 150, 40, RewardInfo.scatter } },
                { 4, new List<int>() { 150, 40, RewardInfo.scatter } },
                { 5, new List<int>() { 150, 40, RewardInfo.scatter } },
                { 6, new List<int>() { 250, 75, 15, 5 } },
                { 7, new List<int>() { 500, 100, 25, 5 } },
                { 8, new List<int>() { 1000, 200, 50, 5 } },
                { 9, new List<int>() { 5000, 1000, 100, RewardInfo.scatter } }
            };
        }
        public string GetLabel(int symbol, int bet, int linesCount)
        {
            var values = this.scoreRatio[symbol];
            string text = string.Empty;
            for (int i = 0; i < values.Count; ++i)
            {
                // Only symbol 10 is also multiplied by linesCount, and a newline follows every
                // value except the fourth.
                text += (5 - i).ToString() + " - " + (values[i] * bet * (symbol == scatter ? linesCount : 1));
                if (i != 3)
                {
                    text += "\n";
                }
            }
            return text;
        }

        /// <summary>
        /// Same values as GetLabel without the count prefix; for example, symbol 8 with bet 2 gives
        /// "2000\n400\n100\n10".
        /// </summary>
        public string GetInfoLabel(int symbol, int bet, int linesCount)
        {
            var values = this.scoreRatio[symbol];
            string text = string.Empty;
            for (int i = 0; i < values.Count; ++i)
            {
                text += (values[i] * bet * (symbol == scatter ? linesCount : 1));
                if (i != 3)
                {
                    text += "\n";
                }
            }
            return text;
        }

        /// <summary>
        /// Three values give 3 and four values give 2.
        /// </summary>
        public int GetMinLineLength(int symbol)
        {
            return 6 - this.scoreRatio[symbol].Count;
        }
    }
}
