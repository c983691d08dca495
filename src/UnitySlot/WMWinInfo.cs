/*
 * Holds one winning line's data; ToString prints the line, amount and Risk flag but leaves out
 * symbols and winLinesCount.
 */
namespace UnitySlot
{	public struct WMWinInfo
	{
		public int line;
		public int[] symbols;
		public double amount;
		public int winLinesCount;
		public bool Risk;

		public override string ToString()
		{
			return base.ToString() + "[ line: " + line + " amount=" + amount + " Risk=" + Risk + " ]";
		}
	}
}
