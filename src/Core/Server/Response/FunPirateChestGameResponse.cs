/*
 * Pirate chest round reply: Scores, an optional Coef, Life, and the updated user and next-level
 * data.
 */
using Core.Server.Response.Spin;
using Core.Server.Response.User;


namespace Core.Server.Response
{
public class FunPirateChestGameResponse
{
	public FunPirateChestGameResponse()
	{
		;
	}


	public int Scores
	{
		get; set;
	}


	/// <summary>
	/// A null Coef means none was supplied, while Scores and Life default to 0.
	/// </summary>
	public int? Coef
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
		return string.Format("Scores: {0}, Coef: {1}, Life: {2}, User: {3}, NextLvData: {4}", Scores, Coef, Life, User, NextLvData);
	}
}
}
