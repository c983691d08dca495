/*
 * Posts a new email contact for the user, together with the stored password and a subscription
 * flag.
 */
using System.Collections.Generic;
using Core.Server.http;
using Core.Server.http.impl;

namespace Core.Server.Request
{
    public class ChangeEmailRequest : BaseRequest
    {
        private string _email;

        public ChangeEmailRequest(string email)
        {
            _email = email;
        }

        public override RequestMethod GetRequestMethod()
        {
            return RequestMethod.Post;
        }

        public override string GetRequestPath()
        {
            return "/user/contact/email.json";
        }

        protected override string GetRequiredFields()
        {
            return null;
        }

        /// <summary>
        /// The password is read from GamePrefs under "credentialPassword" each time the list is
        /// built, not captured in the constructor. Subscription is always sent as "true", and this
        /// class offers no way to send anything else.
        /// </summary>
        protected override List<HttpRequestParam> CreateRequestParams()
        {
            var list = new List<HttpRequestParam>
            {
                new HttpRequestParam("email", _email),
                new HttpRequestParam("password", GamePrefs.GetString("credentialPassword")),
                new HttpRequestParam("subscribed", "true")
            };
            return list;
        }

        public override string ToString()
        {
            return string.Format("Email: {0}", _email);
        }
    }
}
