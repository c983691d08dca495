/*
 * Sends the user's bundle version with a POST to /users/bundle-version. Here the version is a
 * string set through a write-only property, unlike the int Version used by the bundle fetch
 * requests.
 */
using System;
using System.Collections.Generic;
using Core.Server.http;
using Scripts.Slots.Fun.Core.Server.http.impl;


namespace Core.Server.Request
{
public class FunUpdateUserBundleVersionRequest : FunBaseRequest
{
	private string _version;
	
	
	public FunUpdateUserBundleVersionRequest()
	{
	}


	// ------------------------------------------- setters -------------------------------------------

	public string Version
	{
		set { _version = value; }
	}


	// -------------------------------------------------------------------------------------

	public override RequestMethod GetRequestMethod()
	{
		return RequestMethod.Post;
	}


	public override IList<HttpRequestParam> CreateRequestParams()
	{
		// If Version was never set, _version stays null and "version" is sent with a null value,
		// not a default number.
		var result = new List<HttpRequestParam>
		{
			new HttpRequestParam("version", _version)
		};

		return result;	
	}


	public override string GetRequestPath()
	{
		return "/users/bundle-version";
	}
	
	
	public override string ToString()
	{
		return string.Format("Version: {0}", _version);
	}
}
}
