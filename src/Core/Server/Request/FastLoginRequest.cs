/*
 * Logs in through /v2/user/login.json with a login and an fkey value instead of a password;
 * LoginRequest posts to the same path with different fields.
 */
using System.Collections.Generic;
using Core.Server.http;
using Core.Server.http.impl;

namespace Core.Server.Request
{
    public sealed class FastLoginRequest : BaseRequest
    {
        private string _fKey;
        private string _login;

        public string FKey
        {
            set { _fKey = value; }
        }

        public string Login
        {
            set { _login = value; }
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
            // Both values are always sent, so a missing setter call yields a null parameter rather
            // than an omitted one.
            var list = new List<HttpRequestParam>
            {
                new HttpRequestParam("fkey", _fKey),
                new HttpRequestParam("login", _login)
            };
            return list;
        }

        public override string ToString()
        {
            return string.Format("FKey: {0}, Login: {1}", _fKey, _login);
        }
    }
}
