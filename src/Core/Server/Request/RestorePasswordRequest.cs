/*
 * Asks for a password reset by posting the email as an email-type contact to
 * /user/password/restore.json.
 */
using System.Collections.Generic;
using Core.Server.http;
using Core.Server.http.impl;

namespace Core.Server.Request
{
    public class RestorePasswordRequest : BaseRequest
    {
        /// <summary>
        /// Callers can set this, but only the class can read it, which it does when the parameters
        /// are built.
        /// </summary>
        public string Email { private get; set; }

        public override RequestMethod GetRequestMethod()
        {
            return RequestMethod.Post;
        }

        public override string GetRequestPath()
        {
            return "/user/password/restore.json";
        }

        protected override string GetRequiredFields()
        {
            return string.Empty;
        }

        protected override List<HttpRequestParam> CreateRequestParams()
        {
            var list = new List<HttpRequestParam>
            {
                new HttpRequestParam("contact_type", "email"),
                new HttpRequestParam("contact", Email)
            };
            return list;
        }

        public override string ToString()
        {
            return string.Format("Email: {0}", Email);
        }
    }
}
