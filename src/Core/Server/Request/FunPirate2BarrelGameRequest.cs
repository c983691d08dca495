/*
 * Bet request whose only difference from FunBetRequest is the path /game/superBarrel/pirate2.
 */
namespace Core.Server.Request
{
public class FunPirate2BarrelGameRequest : FunBetRequest
{
	public FunPirate2BarrelGameRequest()
	{
		;
	}


	public override string GetRequestPath()
	{
		return "/game/superBarrel/pirate2";
	}
}
}
