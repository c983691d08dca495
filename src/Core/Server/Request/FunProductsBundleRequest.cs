/*
 * Builds a GET request to /products/list whose only parameter is Version, sent under the name
 * "version". The overrides give FunBaseRequest the verb, the path and the parameter list.
 */
using System.Collections.Generic;
using Core.Server.http;
using Scripts.Slots.Fun.Core.Server.http.impl;


namespace Core.Server.Request
{
public class FunProductsBundleRequest : FunBaseRequest
{
	public FunProductsBundleRequest()
	{
		;
	}


	public int Version
	{
		get; set;
	}


	public override RequestMethod GetRequestMethod()
	{
		return RequestMethod.Get;
	}


	public override IList<HttpRequestParam> CreateRequestParams()
	{
		// Version is 0 unless the caller sets it, and in that case 0 is what gets sent.
		var result = new List<HttpRequestParam>
		{
			new HttpRequestParam("version", Version)
		};

		return result;
	}


	public override string GetRequestPath()
	{
		return "/products/list";
	}


	public override string ToString()
	{
		return string.Format("Version: {0}", Version);
	}
}
}
