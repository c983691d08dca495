/*
 * Extends the basic free-spin reply with FgScores, a FreeLines array and an optional WildBonus.
 */
using Core.Server.Response.Spin;
using Core.Server.Response.User;


namespace Core.Server.Response.FreeSpin
{
public class FunBookOfRaFreeSpinResponse : FunBasicFreeSpinResponse
{
	public FunBookOfRaFreeSpinResponse()
	{
		;
	}
	
	
	/// <summary>
	/// FgScores is a plain int, so it reads 0 when no value is set. WildBonus, which is nullable,
	/// stays null instead.
	/// </summary>
	public int FgScores
	{
		get; set;
	}


	public int[] FreeLines
	{
		get; set;
	}
	
	
	public int? WildBonus
	{
		get; set;
	}



	public override string ToString()
	{
		return base.ToString() + string.Format("FgScores: {0}, FreeLines: {1}, WildBonus: {2}", FgScores, StringUtil.Array2Str(FreeLines), WildBonus);
	}
}
}
