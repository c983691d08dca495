/*
 * Fetches the user's bonus data with a parameterless GET to /user/bonus.json.
 */
using Core.Server.http;
using Core.Server.http.impl;

namespace Core.Server.Request
{
    public sealed class BonusRequest : EmptyRequest
    {
        public override RequestMethod GetRequestMethod()
        {
            return RequestMethod.Get;
        }

        public override string GetRequestPath()
        {
            return "/user/bonus.json";
        }
    }
}
