/*
 * Registers a login with a POST to /users/ios/create. The value is set through the write-only
 * Login property and kept in _login until CreateRequestParams and ToString read it.
 */
using System.Collections.Generic;
using Core.Server.http;
using Scripts.Slots.Fun.Core.Server.http.impl;


namespace Core.Server.Request
{
public class FunIOSRegistrationRequest : FunBaseRequest
{
	private string _login;

	
	public FunIOSRegistrationRequest()
	{
	}


	// ------------------------------------------- setters -------------------------------------------

	public string Login
	{
		set { _login = value; }
	}

	
	// -------------------------------------------------------------------------------------

	public override RequestMethod GetRequestMethod()
	{
		return RequestMethod.Post;
	}


	public override IList<HttpRequestParam> CreateRequestParams()
	{
		// If Login was never assigned, _login is still null and the "login" parameter carries
		// null.
		var result = new List<HttpRequestParam>
		{
				new HttpRequestParam("login", _login)
		};

		return result;
	}


	public override string GetRequestPath()
	{
		return "/users/ios/create";
	}


	public override string ToString()
	{
		return string.Format("Login: {0}", _login);
	}
}
}
