/*
 * Builds a GET request to /statuses/list with no parameters. FunEmptyRequest supplies everything
 * except the verb and the path.
 */
using Core.Server.http;
using Scripts.Core.Server.http.impl;
using Scripts.Slots.Fun.Core.Server.http.impl;


namespace Core.Server.Request
{
public class FunUserStatusBundleRequest : FunEmptyRequest
{
	public FunUserStatusBundleRequest()
	{
		;
	}


	public override RequestMethod GetRequestMethod()
	{
		return RequestMethod.Get;
	}
	
	
	public override string GetRequestPath()
	{
		return "/statuses/list";
	}
}
}
