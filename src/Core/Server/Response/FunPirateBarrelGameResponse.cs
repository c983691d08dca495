/*
 * Pirate barrel round reply: Scores, Life, Dice, an optional Symbol, and the updated user and
 * next-level data.
 */
using Core.Server.Response.Spin;
using Core.Server.Response.User;


namespace Core.Server.Response
{
public class FunPirateBarrelGameResponse
{
	public FunPirateBarrelGameResponse()
	{
		;
	}


	public int Scores
	{
		get; set;
	}


	public int Life
	{
		get; set;
	}


	public int Dice
	{
		get; set;
	}


	/// <summary>
	/// Symbol is the only nullable number here. Dice, Scores and Life read 0 when unset.
	/// </summary>
	public int? Symbol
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
		return string.Format("Scores: {0}, Life: {1}, Dice: {2}, Symbol: {3}, User: {4}, NextLvData: {5}", Scores, Life, Dice, Symbol, User, NextLvData);
	}
}
}
