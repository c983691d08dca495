/*
 * Shared base for the free-spin replies. It holds spin data, an optional Last value, the user and
 * the next-level data, and its ToString is extended by each subclass.
 */
using Core.Server.Response.Spin;
using Core.Server.Response.User;


namespace Core.Server.Response.FreeSpin
{
public abstract class FunAbstractFreeSpinResponse
{
	public FunSpinData SpinData	{ get; set; }
	public int? Last			{ get; set; }
	
	/// <summary>
	/// User and NextLvData are public fields, not properties like SpinData and Last.
	/// </summary>
	public FunUserResponse User;
	public FunNextLvData NextLvData;


	protected FunAbstractFreeSpinResponse()
	{
		;
	}


	public override string ToString()
	{
		return string.Format("SpinData: {0}, Last: {1}, User: {2}, NextLvData: {3}", SpinData, Last, User, NextLvData);
	}
}
}
