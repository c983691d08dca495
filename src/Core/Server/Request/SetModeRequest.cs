/*
 * Switches the account between fun and main mode by posting to a path that names the mode.
 */
using Core.Server.http;
using Core.Server.http.impl;

namespace Core.Server.Request
{
    public sealed class SetModeRequest : EmptyRequest
    {
        private readonly string _mode;

        public SetModeRequest(bool isFun)
        {
            // true gives /user/account/mode/fun.json, and false gives
            // /user/account/mode/main.json.
            _mode = isFun ? "fun" : "main";
        }

        public override RequestMethod GetRequestMethod()
        {
            return RequestMethod.Post;
        }

        public override string GetRequestPath()
        {
            return string.Format("/user/account/mode/{0}.json", _mode);
        }
    }
}
