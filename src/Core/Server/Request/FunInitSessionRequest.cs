/*
 * Builds a GET request to /users/init-session with no parameters. This class sets only the verb
 * and the path.
 */
using Core.Server.http;
using Scripts.Core.Server.http.impl;


namespace Core.Server.Request
{
public class FunInitSessionRequest : FunEmptyRequest
{
	public FunInitSessionRequest()
	{
		;
	}


	public override RequestMethod GetRequestMethod()
	{
		return RequestMethod.Get;
	}


	public override string GetRequestPath()
	{
		return "/users/init-session";
	}
}
}
