/*
 * Builds a bet request to /game/selectKey/garage that sends the chosen key as one more parameter
 * after FunBetRequest's own parameters.
 */
using System.Collections.Generic;
using Core.Server.http;
using Scripts.Core.Server.http.impl;


namespace Core.Server.Request
{
public class FunGarageKeyGameRequest : FunBetRequest
{
	private int _key;
	

	public FunGarageKeyGameRequest(int key)
	{
		_key  = key;
	}
	
	
	public override IList<HttpRequestParam> CreateRequestParams()
	{
		// Starts from the base list so the bet parameters are kept, then adds "key" as the last
		// entry.
		IList<HttpRequestParam> result = base.CreateRequestParams();
		
		result.Add(new HttpRequestParam("key", _key));
		
		return result;
	}


	public override string GetRequestPath()
	{
		return "/game/selectKey/garage";
	}


	public override string ToString()
	{
		return base.ToString() + string.Format("Key: {0}", _key);
	}
}
}
