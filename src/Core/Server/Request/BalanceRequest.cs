/*
 * Reads the user's account balances with a parameterless GET to /user.json.
 */
using Core.Server.http;
using Core.Server.http.impl;

namespace Core.Server.Request
{
    public sealed class BalanceRequest : EmptyRequest
    {
        public override RequestMethod GetRequestMethod()
        {
            return RequestMethod.Get;
        }

        public override string GetRequestPath()
        {
            return "/user.json";
        }

        /// <summary>
        /// Names the four account fields the base request is asked to require in the response.
        /// </summary>
        protected override string GetRequiredFields()
        {
            return "accountMain,accountFun,accountActual,accountCurrency";
        }
    }
}
