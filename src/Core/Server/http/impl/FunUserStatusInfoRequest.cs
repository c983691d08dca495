/*
 * Builds a GET request to /users/status/info with no parameters. This class sets only the verb and
 * the path, and FunEmptyRequest supplies the rest.
 */
using Core.Server.http;
using Scripts.Core.Server.http.impl;
using Scripts.Slots.Fun.Core.Server.http.impl;


namespace Core.Server.http.impl
{
public class FunUserStatusInfoRequest : FunEmptyRequest
{
	public FunUserStatusInfoRequest()
	{
		;
	}


	public override RequestMethod GetRequestMethod()
	{
		return RequestMethod.Get;
	}


	public override string GetRequestPath()
	{
		return "/users/status/info";
	}
}
}
