/*
 * Asks for a password restore with a PUT to /users/restore. The login is set through the
 * write-only Login property and kept in _login until CreateRequestParams and ToString read it.
 */
using System.Collections.Generic;
using Core.Server.http;
using Scripts.Slots.Fun.Core.Server.http.impl;


namespace Core.Server.Request
{
public class FunRestorePwdRequest : FunBaseRequest
{
	private string _login;

	
	public FunRestorePwdRequest()
	{
		;
	}
	
	
	// ------------------------------------------- setters -------------------------------------------

	public string Login
	{
		set { _login = value; }
	}
	
	
	// -------------------------------------------------------------------------------------

	public override RequestMethod GetRequestMethod()
	{
		return RequestMethod.Put;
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
		return "/users/restore";
	}
	
	
	public override string ToString()
	{
		return string.Format("Login: {0}", _login);
	}
}
}
