/*
 * Logs in at /v2/user/login.json with a password plus either an email or a device udid.
 */
using System.Collections.Generic;
using Core.Server.http;
using Core.Server.http.impl;

namespace Core.Server.Request
{
	public sealed class LoginRequest : BaseRequest
	{
		private string _email;
		private string _udid;
		private string _password;

		public string Email
		{
			set { _email = value; }
		}

		public string Udid
		{
			set { _udid = value; }
		}

		public string Password
		{
			set { _password = value; }
		}

		public override RequestMethod GetRequestMethod()
		{
			return RequestMethod.Post;
		}

		public override string GetRequestPath()
		{
			return "/v2/user/login.json";
		}

		protected override string GetRequiredFields()
		{
			return null;
		}

		protected override List<HttpRequestParam> CreateRequestParams()
		{
			var list = new List<HttpRequestParam>();
			list.Add(new HttpRequestParam("password", _password));
			// Email wins whenever it is non-empty, and only then is the udid left out. For
			// example, Email "" and Udid "u1" send udid=u1.
			bool isUseEmail = !string.IsNullOrEmpty(_email);
			list.Add(new HttpRequestParam(isUseEmail ? "email" : "udid", isUseEmail ? _email : _udid));
			return list;
		}

		public override string ToString()
		{
			return string.Format("Email: {0}, UDID: {1}, Password: {2}", _email, _udid, _password);
		}
	}
}
