/*
 * Free-spin reply that derives directly from the abstract base rather than the basic one. It adds
 * an optional FreeGame, an optional CardForDouble and a list of nested Fruit2BonusData records.
 */
using System.Collections.Generic;


namespace Core.Server.Response.FreeSpin
{
public class FunFruit2FreeSpinResponse : FunAbstractFreeSpinResponse
{
	/// <summary>
	/// Has the same members as the top-level FunFruit2BonusData but is a separate nested type, so
	/// one cannot be used in place of the other.
	/// </summary>
	public class Fruit2BonusData
	{
		public Fruit2BonusData()
		{
			;
		}


		public int[] Symbols             { get; set; }
		public int Offset                { get; set; }
		public int[] WinSymbolsPositions { get; set; }
		public int[] Scores              { get; set; }


		public override string ToString()
		{
			return string.Format("Symbols: {0}, Offset: {1}, WinSymbolsPositions: {2}, Scores: {3}", StringUtil.Array2Str(Symbols), Offset, StringUtil.Array2Str(WinSymbolsPositions), StringUtil.Array2Str(Scores));
		}
	}


	public FunFruit2FreeSpinResponse()
	{
		;
	}


	public int? FreeGame
	{
		get; set;
	}

	
	public int? CardForDouble
	{
	    get; set;
	}
	
	
	public IList<Fruit2BonusData> BonusData
	{
		get; set;
	}


	public override string ToString()
	{
		// The base text comes first, and BonusData is formatted through StringUtil.List2Str.
		return base.ToString() + string.Format("FreeGame: {0}, CardForDouble: {1}, BonusData: {2}", FreeGame, CardForDouble, StringUtil.List2Str(BonusData));
	}
}
}
