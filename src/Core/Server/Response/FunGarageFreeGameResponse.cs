/*
 * Garage free-game reply carrying Coef, Scores, Life, Item, and the updated user and next-level
 * data.
 */
using Core.Server.Response.Spin;
using Core.Server.Response.User;


namespace Core.Server.Response
{
public class FunGarageFreeGameResponse
{
	public FunGarageFreeGameResponse()
	{
		;
	}


	/// <summary>
	/// Coef and Item are nullable and stay null when absent, whereas Scores and Life fall back to
	/// 0.
	/// </summary>
	public int? Coef
	{
		get; set;
	}


	public int Scores
	{
		get; set;
	}


	public int Life
	{
		get; set;
	}


	public int? Item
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
		return string.Format("Coef: {0}, Scores: {1}, Life: {2}, Item: {3}, User: {4}, NextLvData: {5}", Coef, Scores, Life, Item, User, NextLvData);
	}
}
}
