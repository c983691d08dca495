/*
 * Loads the overall cashier configuration with a parameterless GET to /cashier.json; the
 * per-system forms come from CashierSettingRequest.
 */
using Core.Server.http;
using Core.Server.http.impl;

namespace Core.Server.Request
{
    public sealed class CashierSettingsRequest : EmptyRequest
    {
        public override RequestMethod GetRequestMethod()
        {
            return RequestMethod.Get;
        }
        
        public override string GetRequestPath()
        {
            return "/cashier.json";
        }
    }
}
