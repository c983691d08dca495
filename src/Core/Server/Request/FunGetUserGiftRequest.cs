/*
 * Fetches a single gift with a GET to /gift/get. The gift is identified by the Uuid and Sender
 * properties, which must be set before CreateRequestParams runs.
 */
using System.Collections.Generic;
using Core.Server.http;
using Scripts.Slots.Fun.Core.Server.http.impl;


namespace Core.Server.Request
{
public class FunGetUserGiftRequest : FunBaseRequest
{
	public string Uuid
	{
		get; set;
	}
	
	public string Sender
	{
		get; set;
	}


	public FunGetUserGiftRequest()
	{
		;
	}


	public override RequestMethod GetRequestMethod()
	{
		return RequestMethod.Get;
	}


	public override IList<HttpRequestParam> CreateRequestParams()
	{
		// Both values go out exactly as they were set. A property that was never assigned is sent
		// as null under its name.
		var result = new List<HttpRequestParam>
		{
			new HttpRequestParam("uuid", Uuid),
			new HttpRequestParam("sender", Sender)
		};
		return result;
	}


	public override string GetRequestPath()
	{
		return "/gift/get";
	}


	public override string ToString()
	{
		return string.Format("Uuid: {0}, Sender: {1}", Uuid, Sender);
	}
}
}
