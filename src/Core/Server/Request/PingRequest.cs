/*
 * Sends a parameterless GET to /system/ping.json; only the method and the path are defined here.
 */
using Core.Server.http;
using Core.Server.http.impl;

namespace Core.Server.Request
{
    public sealed class PingRequest : EmptyRequest
    {
        public override RequestMethod GetRequestMethod()
        {
            return RequestMethod.Get;
        }

        public override string GetRequestPath()
        {
            return "/system/ping.json";
        }
    }
}
