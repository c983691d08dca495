/*
 * Describes a GET request for the user resource that also overrides GetRequiredFields from
 * EmptyRequest to name the fields the response should include.
 */
using Core.Server.http;
using Core.Server.http.impl;

namespace Core.Server.Request
{
    /// <summary>
    /// Получение инфо о пользователе
    /// </summary>
    public sealed class UserInfoRequest : EmptyRequest
    {
        public UserInfoRequest() {}

        public override RequestMethod GetRequestMethod()
        {
            return RequestMethod.Get;
        }

        public override string GetRequestPath()
        {
            return "/user.json";
        }

        protected override string GetRequiredFields()
        {
            // The field names are returned as one comma-separated string with no spaces.
            return "profile,level,bonus,accountMode,accountMain,accountFun,accountActual,accountCurrency,accountPoints";
        }
    }
}
