/*
 * Holds fixed multiplier lists for symbol ids 1 to 12 and formats one list, scaled by a
 * coefficient, as a label.
 */
using System.Collections.Generic;

namespace Sharky
{
	public class RewardInfo
	{
		private Dictionary<int, List<int>> scoreRatio;

		private Dictionary<int, string> labels;

		public RewardInfo()
		{
			scoreRatio = new Dictionary<int, List<int>>
			{
				{1, new List<int> { 200, 50, 10} },
				{2, new List<int> { 200, 50, 10} },
				{3, new List<int> { 100, 25, 5} },
				{4, new List<int> { 100, 25, 5} },
				{5, new List<int> { 100, 25, 5} },
				{6, new List<int> { 100, 25, 5, 2} },
				{7, new List<int> { 500, 100, 15} },
				{8, new List<int> { 500, 100, 15} },
				{9, new List<int> { 5000, 500, 100, 5 } },
				{10, new List<int> { 1000, 200, 25} },
				{11, new List<int> { 1000, 200, 25} },
				{12, new List<int> { 500, 20, 5, 2} },
			};
		}

		/// <summary>
		/// Each entry times coef is followed by a newline, except the fourth entry. For example,
		/// symbol 1 with coef 2 gives 400, 100 and 20, each followed by a newline. An id missing
		/// from the table throws KeyNotFoundException.
		/// </summary>
		public string GetInfoLabel(int symbol, int coef)
		{
			List<int> rates = scoreRatio[symbol];
			string result = string.Empty;

			for (int i = 0; i < rates.Count; i++)
			{
				result += rates[i] * coef;
				
				if (i != 3)
				{
					result += "\n";
				}
			}

			return result;
		}
	}
}
