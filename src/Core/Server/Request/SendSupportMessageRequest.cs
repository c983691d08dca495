/*
 * Posts a support message with name, email, subject and text to /support.json;
 * SupportSettingsRequest reads the same path with GET.
 */
using System.Collections.Generic;
using Core.Server.http;
using Core.Server.http.impl;

namespace Core.Server.Request
{
    public class SendSupportMessageRequest : BaseRequest
    {
        /// <summary>
        /// Each of these four properties can be set by callers but is read only inside the class,
        /// when CreateRequestParams builds the list.
        /// </summary>
        public string Name { private get; set; }

        public string Email { private get; set; }

        public string Subject { private get; set; }

        public string Text { private get; set; }

        public override RequestMethod GetRequestMethod()
        {
            return RequestMethod.Post;
        }

        protected override List<HttpRequestParam> CreateRequestParams()
        {
            var list = new List<HttpRequestParam>
            {
                new HttpRequestParam("name", Name),
                new HttpRequestParam("email", Email),
                new HttpRequestParam("subject", Subject),
                new HttpRequestParam("text", Text)
            };
            return list;
        }

        public override string GetRequestPath()
        {
            return "/support.json";
        }

        protected override string GetRequiredFields()
        {
            return null;
        }
    }
}
