/*
 * Builds a GET request to /gift/get-all with no parameters. FunEmptyRequest supplies everything
 * else, so this class sets only the verb and the path.
 */
using Core.Server.http;
using Scripts.Core.Server.http.impl;
using Scripts.Slots.Fun.Core.Server.http.impl;


namespace Core.Server.Request
{
public class FunGetAllUserGiftsRequest : FunEmptyRequest
{
	public FunGetAllUserGiftsRequest()
	{
		;
	}


	public override RequestMethod GetRequestMethod()
	{
		return RequestMethod.Get;
	}


	public override string GetRequestPath()
	{
		return "/gift/get-all";
	}
}
}
