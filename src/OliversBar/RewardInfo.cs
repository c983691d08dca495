/*
 * Builds a text column of payouts for a symbol: each of its listed ratios is multiplied by coef,
 * and the lines are joined with newlines. Symbol keys 1 to 12 have three or four ratios each.
 */
using System.Collections.Generic;

namespace OliversBar
{
    public class RewardInfo
    {
        private Dictionary<int, List<int>> scoreRatio = new Dictionary<int, List<int>>
        {
			{ 1, new List<int> { 200, 50, 10 } },
			{ 2, new List<int> { 200, 50, 10 } },
			{ 3, new List<int> { 100, 25, 5 } },
			{ 4, new List<int> { 100, 25, 5 } },
			{ 5, new List<int> { 100, 25, 5 } },
			{ 6, new List<int> { 100, 25, 5, 2 } },
			{ 7, new List<int> { 500, 100, 15 } },
			{ 8, new List<int> { 500, 100, 15 } },
			{ 9, new List<int> { 5000, 500, 100, 5 } },
			{ 10, new List<int> { 1000, 200, 25 } },
			{ 11, new List<int> { 1000, 200, 25 } },
			{ 12, new List<int> { 500, 20, 5, 2 } }
		};

		private Dictionary<int, string> labels;

        /// <summary>
        /// A newline follows every value except the one at index 3. For symbol 1 with coef 2 the
        /// result is "400\n100\n20\n"; for symbol 6 there is no newline after the final 2·coef. An
        /// unlisted symbol throws KeyNotFoundException.
        /// </summary>
        public string GetInfoLabel(int symbol, int coef)
        {
            var scores = scoreRatio[symbol];
            string result = string.Empty;
            for (int i = 0; i < scores.Count; ++i)
            {
                result += scores[i] * coef;
                if (i != 3)
                {
                    result += "\n";
                }
            }
            return result;
        }
    }
}
