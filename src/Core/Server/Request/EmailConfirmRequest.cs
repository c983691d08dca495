/*
 * Sends an empty POST to the email-confirmation path; only the method and the path are defined
 * here.
 */
using Core.Server.http;
using Core.Server.http.impl;

namespace Core.Server.Request
{
    public sealed class EmailConfirmRequest : EmptyRequest
    {
        public override RequestMethod GetRequestMethod()
        {
            return RequestMethod.Post;
        }

        public override string GetRequestPath()
        {
            return "/user/contact/confirmation/email.json";
        }
    }
}
