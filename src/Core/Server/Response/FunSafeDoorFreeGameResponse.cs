/*
 * Safe-door free-game reply: optional Coef, Life and StartDoor, a non-nullable Scores, and the
 * updated user and next-level data.
 */
using Core.Server.Response.Spin;
using Core.Server.Response.User;


namespace Core.Server.Response
{
public class FunSafeDoorFreeGameResponse
{
	public FunSafeDoorFreeGameResponse()
	{
		;
	}


	public int?  Coef
	{
		get; set;
	}


	public int    Scores
	{
		get; set;
	}


	/// <summary>
	/// Unlike Life in the garage and fruit free-game replies, this Life is nullable and stays null
	/// when absent.
	/// </summary>
	public int? Life
	{
		get; set;
	}


	public int? StartDoor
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
		return string.Format("Coef: {0}, Scores: {1}, Life: {2}, StartDoor: {3}, User: {4}, NextLvData: {5}", Coef, Scores, Life, StartDoor, User, NextLvData);
	}
}
}
