/*
 * Describes a GET request for the user data resource; EmptyRequest supplies the rest of the
 * request, and this class sets only the method and the path.
 */
using Core.Server.http;
using Core.Server.http.impl;

namespace Core.Server.Request
{
    /// <summary>
    /// Получает данные пользователя
    /// </summary>
    public sealed class UserDataRequest : EmptyRequest
    {
        public UserDataRequest() {}
        
        public override RequestMethod GetRequestMethod()
        {
            return RequestMethod.Get;
        }

        public override string GetRequestPath()
        {
            return "/user/data.json";
        }
    }
}
