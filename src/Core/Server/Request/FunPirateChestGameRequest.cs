/*
 * Bet request whose only difference from FunBetRequest is the path /game/superChest/pirate.
 */
namespace Core.Server.Request
{
public class FunPirateChestGameRequest : FunBetRequest
{
	public FunPirateChestGameRequest()
	{
		;
	}


	public override string GetRequestPath()
	{
		return "/game/superChest/pirate";
	}
}
}
