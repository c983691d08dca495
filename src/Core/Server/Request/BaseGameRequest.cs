/*
 * Describes a POST request to the /game.json path that sends no parameters of its own and asks for
 * no field list.
 */
namespace Core.Server.Request
{
    using System.Collections.Generic;

    using Core.Server.http;
    using Core.Server.http.impl;
    using Core.Server.Response;

    using UnityEngine;

    public class BaseGameRequest : BaseRequest
    {
        public BaseGameRequest()
        {
        }

        public override RequestMethod GetRequestMethod()
        {
            return RequestMethod.Post;
        }

        protected override List<HttpRequestParam> CreateRequestParams()
        {
            List<HttpRequestParam> requestParams = new List<HttpRequestParam>();
            return requestParams;
        }

        public override string GetRequestPath()
        {
            return "/game.json";
        }

        protected override string GetRequiredFields()
        {
            // Returning null means BaseRequest.GetRequestParams adds no "fields" parameter, so the
            // parameter list sent for this request is empty.
            return null;
        }
    }
}
