namespace Core.Server.Request
{
/// <summary>
/// Door bonus game, played after the safe game. The slot name becomes the last path segment.
/// </summary>
public class FunDoorGameRequest : FunBetRequest
{
	public FunDoorGameRequest(string slotName) : base(slotName)
	{
	}


	public override string GetRequestPath()
	{
		return string.Format("/game/door/{0}", _slotName);
	}
}
}
