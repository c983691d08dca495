/*
 * Adds optional FreeGame and ScatterWin values to the shared free-spin fields. ToString appends
 * them straight after the base text.
 */
using Core.Server.Response.Spin;


namespace Core.Server.Response.FreeSpin
{
public class FunBasicFreeSpinResponse : FunAbstractFreeSpinResponse
{
	public FunBasicFreeSpinResponse()
	{
		;
	}


	public int? FreeGame
	{
		get; set;
	}
	
	
	public long? ScatterWin
	{
		get; set;
	}
	


	public override string ToString()
	{
		return base.ToString() + string.Format("FreeGame: {0}, ScatterWin: {1}", FreeGame, ScatterWin);
	}
}
}
