/*
 * Sets the user's referrer. The value passed to the constructor is stored once and posted to
 * /user/referal.json under the single key "referal".
 */
using System.Collections.Generic;
using Core.Server.http;
using Core.Server.http.impl;

namespace Core.Server.Request
{
    public class ChangeReferrerRequest : BaseRequest
    {
        private string _referrer;

        public ChangeReferrerRequest(string referrer)
        {
            _referrer = referrer;
        }

        public override RequestMethod GetRequestMethod()
        {
            return RequestMethod.Post;
        }

        public override string GetRequestPath()
        {
            return "/user/referal.json";
        }

        protected override string GetRequiredFields()
        {
            return null;
        }

        /// <summary>
        /// Sends exactly one parameter, and a null referrer is handed to HttpRequestParam
        /// unchanged.
        /// </summary>
        protected override List<HttpRequestParam> CreateRequestParams()
        {
            var list = new List<HttpRequestParam>
            {
                new HttpRequestParam("referal", _referrer)
            };
            return list;
        }

        public override string ToString()
        {
            return string.Format("Referrer: {0}", _referrer);
        }
    }
}
