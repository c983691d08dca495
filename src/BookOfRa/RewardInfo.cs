/*
 * Holds payout multipliers for symbols 1 to 10 and turns them into label text. Each list covers 5,
 * 4 and 3 matches, plus 2 matches for four-entry lists. Symbol 10 is the scatter, and its payouts
 * are also multiplied by the line count.
 */
using System.Collections.Generic;

namespace BookOfRa
{
    /// <summary>
    /// Information about symbols reward
    /// </summary>
    public class RewardInfo
    {
        
        private const int scatter = 10;
        private Dictionary<int, List<int>> scoreRatio;
        private Dictionary<int, string> labels;

        public RewardInfo()
        {
            scoreRatio = new Dictionary<int, List<int>>();
            scoreRatio.Add(1, new List<int>()
            {
                100, 25, 5
            }
            );
            scoreRatio.Add(2, new List<int>()
            {
                100, 25, 5
            }
            );
            scoreRatio.Add(3, new List<int>()
            {
                100, 25, 5
            }
            );
            scoreRatio.Add(4, new List<int>()
            {
                150, 40, 5
            }
            );
            scoreRatio.Add(5, new List<int>()
            {
                150, 40, 5
            }
            );
            scoreRatio.Add(6, new List<int>()
            {
                750, 100, 30, 5
            }
            );
            scoreRatio.Add(7, new List<int>()
            {
                750, 100, 30, 5
            }
            );
            scoreRatio.Add(8, new List<int>()
            {
                2000, 400, 40, 5
            }
            );
            scoreRatio.Add(9, new List<int>()
            {
                5000, 1000, 100, scatter
            }
            );
            scoreRatio.Add(scatter, new List<int>()
            {
                200, 20, 2
            }
            );
        }

        /// <summary>
        /// Builds "count - payout" lines; symbol 4 with bet 2 gives "5 - 300", "4 - 80" and "3 -
        /// 10". A newline follows every entry except index 3, so three-entry lists end with one.
        /// For the scatter, 200 × bet 1 × 10 lines gives 2000.
        /// </summary>
        public string GetLabel(int symbol, double bet, int linesCount)
        {
            List<int> l = scoreRatio[symbol];
            string s = string.Empty;
            for(int i = 0; i < l.Count; i++)
            {
                s += (5-i) + " - " + (l[i] * bet * (symbol == scatter ? linesCount : 1));
                if(i != 3)
                {
                    s += "\n";
                }
            }
            return s;
        }

        /// <summary>
        /// Same values as GetLabel without the count prefix.
        /// </summary>
        public string GetInfoLabel(int symbol, double bet, int linesCount)
        {
            List<int> l = scoreRatio[symbol];
            string s = string.Empty;
            for(int i = 0; i < l.Count; i++)
            {
                s += (l[i] * bet * (symbol == scatter ? linesCount : 1));
                if(i != 3)
                {
                    s += "\n";
                }
            }
            return s;
        }

        /// <summary>
        /// Fewest matching reels that pay: 6 minus the list size, so three-entry lists give 3 and
        /// four-entry lists give 2. A symbol not in the table throws.
        /// </summary>
        public int GetMinLineLength(int symbol)
        {
            return 6 - scoreRatio[symbol].Count;
        }

    }
}
