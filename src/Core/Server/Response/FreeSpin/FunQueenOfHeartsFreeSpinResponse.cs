/*
 * Basic free-spin reply plus a WildPositions array, which ToString formats with
 * StringUtil.Array2Str.
 */
using Core.Server.Response.Spin;
using Core.Server.Response.User;


namespace Core.Server.Response.FreeSpin
{
public class FunQueenOfHeartsFreeSpinResponse : FunBasicFreeSpinResponse
{
	public FunQueenOfHeartsFreeSpinResponse()
	{
		;
	}


	/// <summary>
	/// Stays null unless it is set.
	/// </summary>
	public int[] WildPositions
	{
		get; set;
	}


	public override string ToString()
	{
		return base.ToString() + string.Format("WildPositions: {0}", StringUtil.Array2Str(WildPositions));
	}
}
}
