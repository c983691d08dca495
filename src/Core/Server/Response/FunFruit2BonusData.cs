/*
 * Standalone bonus record holding Symbols, WinSymbolsPositions and Scores arrays plus an Offset.
 * ToString formats each array with StringUtil.Array2Str.
 */
namespace Core.Server.Response
{
public class FunFruit2BonusData
{
	// ------------------------------------------- core -------------------------------------------
		
	public FunFruit2BonusData()
	{
		;
	}
		
		
	// ------------------------------------------- getters -------------------------------------------
	
	public int[] Symbols
	{
		get; set;
	}
	
	
	/// <summary>
	/// Offset is a plain int and reads 0 when unset, while the arrays stay null.
	/// </summary>
	public int Offset
	{
		get; set;
	}
	
	
	public int[] WinSymbolsPositions
	{
		get; set;
	}


	public int[] Scores
	{
		get; set;
	}
	
	
	// -------------------------------------------------------------------------------------


	public override string ToString()
	{
		return string.Format("Symbols: {0}, Offset: {1}, WinSymbolsPositions: {2}, Scores: {3}", StringUtil.Array2Str(Symbols), Offset, StringUtil.Array2Str(WinSymbolsPositions), StringUtil.Array2Str(Scores));
	}
}
}
