/*
 * Bet request whose only difference from FunBetRequest is the path /game/superBarrel/pirate.
 */
namespace Core.Server.Request
{
public class FunPirateBarrelGameRequest : FunBetRequest
{
	public FunPirateBarrelGameRequest()
	{
		;
	}


	public override string GetRequestPath()
	{
		return "/game/superBarrel/pirate";
	}
}
}
