/*
 * Builds a GET request to /slots/enabled with no parameters. This class sets only the verb and the
 * path.
 */
using Core.Server.http;
using Scripts.Core.Server.http.impl;


namespace Core.Server.Request
{
public class FunSlotsListRequest : FunEmptyRequest
{
	public FunSlotsListRequest()
	{
		;
	}


	public override string GetRequestPath()
	{
		return "/slots/enabled";
	}


	public override RequestMethod GetRequestMethod()
	{
		return RequestMethod.Get;
	}
}
}
