/*
 * Describes a GET request for the user profile resource. Unlike the sealed request classes beside
 * it, this class can be subclassed.
 */
using Core.Server.http;
using Core.Server.http.impl;

namespace Core.Server.Request
{
    public class UserProfileRequest : EmptyRequest
    {
        public UserProfileRequest() {}

        public override RequestMethod GetRequestMethod()
        {
            return RequestMethod.Get;
        }

        public override string GetRequestPath()
        {
            return "/user/profile.json";
        }
    }
}
