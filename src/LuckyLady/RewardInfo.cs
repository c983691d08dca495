/*
 * Holds the pay table and formats it as text. Each symbol maps to multipliers for five, four,
 * three and, where present, two of a kind. The label methods multiply these by the bet, and
 * scatter payouts are also multiplied by the line count.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LuckyLady
{
    public class RewardInfo
    {
        private const int scatter = 13;
        /// <summary>
        /// Index i holds the multiplier for 5 - i matching symbols.
        /// </summary>
        private Dictionary<int, List<int>> scoreRatio;
        private Dictionary<int, string> labels;

        public RewardInfo()
        {
            scoreRatio = new Dictionary<int, List<int>>
            {
                {1, new List<int> {100, 25, 5, 2}},
                {2, new List<int> {100, 25, 5}},
                {3, new List<int> {100, 25, 5}},
                {4, new List<int> {100, 25, 5}},
                {5, new List<int> {125, 50, 10}},
                {6, new List<int> {125, 50, 10}},
                {7, new List<int> {250, 75, 15}},
                {8, new List<int> {250, 75, 15}},
                {9, new List<int> {400, 100, 20}},
                {10, new List<int> {750, 125, 25, 2}},
                {11, new List<int> {750, 125, 25, 2}},
                {12, new List<int> {9000, 2500, 250, 10}},
                {scatter, new List<int> {500, 20, 5, 2}}
            };
        }
        
        /// <summary>
        /// Builds "count - payout" lines. For example, symbol 5 with bet 2 gives 5 - 250, 4 - 100
        /// and 3 - 20. A symbol missing from the table throws KeyNotFoundException.
        /// </summary>
        public string GetLabel(int symbol, int bet, int linesCount)
        {
            var scores = scoreRatio[symbol];
            string label = string.Empty;
            for (int i = 0; i < scores.Count; i++)
            {
                label += (5 - i).ToString() + " - " + (scores[i] * bet * (symbol == scatter ? linesCount : 1));
                // Only the fourth entry omits the newline, so three-entry lists end with one.
                if (i != 3)
                {
                    label += "\n";
                }
            }
            return label;
        }

        public string GetX2InfoLabel(int symbol, int bet, int linesCount)
        {
            var scores = scoreRatio[symbol];
            string label = string.Empty;
            for (int i = 0; i < scores.Count; i++)
            {
                // For the scatter with bet 1 and 9 lines, this gives 9000, 360, 90 and 36.
                label += 2 * scores[i] * bet * (symbol == scatter ? linesCount : 1);
                if (i != 3)
                {
                    label += "\n";
                }
            }
            return label;
        }

        public string GetInfoLabel(int symbol, int bet, int linesCount)
        {
            var scores = scoreRatio[symbol];
            string label = string.Empty;
            for (int i = 0; i < scores.Count; i++)
            {
                label += (scores[i] * bet * (symbol == scatter ? linesCount : 1));
                if (i != 3)
                {
                    label += "\n";
                }
            }
            return label;
        }

        /// <summary>
        /// Returns the shortest paying run: four entries give 2, and three entries give 3.
        /// </summary>
        public int GetMinLineLength(int symbol)
        {
            return 6 - scoreRatio[symbol].Count;
        }
    }
}
