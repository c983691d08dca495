/*
 * Reply for a fruit free game: MidSymbols, Shift, Scores and Life, together with the updated user
 * and next-level data.
 */
using Core.Server.Response.Spin;
using Core.Server.Response.User;


namespace Core.Server.Response
{
public class FunFruitFreeGameResponse
{
	public FunFruitFreeGameResponse()
	{
		;
	}


	public int[] MidSymbols
	{
		get; set;
	}


	public int Shift
	{
		get; set;
	}


	/// <summary>
	/// Scores and Life are non-nullable ints, so they read 0 when unset.
	/// </summary>
	public int Scores
	{
		get; set;
	}


	public int Life
	{
		get; set;
	}


	public FunUserResponse User
	{
		get; set;
	}


	public FunNextLvData NextLvData
	{
		get; set;
	}


	public override string ToString()
	{
		return string.Format("MidSymbols: {0}, Shift: {1}, Scores: {2}, Life: {3}, User: {4}, NextLvData: {5}", StringUtil.Array2Str(MidSymbols), Shift, Scores, Life, User, NextLvData);
	}
}
}
