/*
 * Bet request whose path includes the slot name given to the base constructor. For example, "abc"
 * produces /game/safe/abc.
 */
namespace Core.Server.Request
{
public class FunSafeGameRequest : FunBetRequest
{
	public FunSafeGameRequest(string slotName) : base(slotName)
	{
	}


	public override string GetRequestPath()
	{
		return string.Format("/game/safe/{0}", _slotName);
	}
}
}
