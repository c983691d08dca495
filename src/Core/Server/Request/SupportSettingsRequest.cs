/*
 * Reads support settings with a parameterless GET to /support.json, the path
 * SendSupportMessageRequest posts to.
 */
using Core.Server.http;
using Core.Server.http.impl;

namespace Core.Server.Request
{
    public class SupportSettingsRequest : EmptyRequest
    {
        public override RequestMethod GetRequestMethod()
        {
            return RequestMethod.Get;
        }

        public override string GetRequestPath()
        {
            return "/support.json";
        }
    }
}
