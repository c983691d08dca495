/*
 * Builds a GET request for one slot's state at /game/state/{slot}. The slot name is fixed at
 * construction, stored in this class's own _slotName, and also shown by ToString.
 */
using Core.Server.http;
using Scripts.Core.Server.http.impl;


namespace Core.Server.Request
{
public class FunStateRequest : FunEmptyRequest
{
	private string _slotName;

	
	public FunStateRequest(string slotName)
	{
		_slotName = slotName;
	}


	public override RequestMethod GetRequestMethod()
	{
		return RequestMethod.Get;
	}


	public override string GetRequestPath()
	{
		// string.Format treats a null argument as an empty string, so a null slot name produces
		// "/game/state/".
		return string.Format("/game/state/{0}", _slotName);
	}


	public override string ToString()
	{
		return string.Format("Slot name: {0}", _slotName);
	}
}
}
