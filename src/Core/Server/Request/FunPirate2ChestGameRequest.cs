/*
 * Bet request whose only difference from FunBetRequest is the path /game/superChest/pirate2.
 */
namespace Core.Server.Request
{
public class FunPirate2ChestGameRequest : FunBetRequest
{
	public FunPirate2ChestGameRequest()
	{
		;
	}


	public override string GetRequestPath()
	{
		return "/game/superChest/pirate2";
	}
}
}
