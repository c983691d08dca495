/*
 * Base for requests that send no parameters. The parameter list is sealed to an empty list, and
 * only GetRequiredFields stays open to override.
 */
namespace Core.Server.http.impl
{
    using System.Collections.Generic;

    public abstract class EmptyRequest : BaseRequest
    {
        protected EmptyRequest()
        {
        }

        protected sealed override List<HttpRequestParam> CreateRequestParams()
        {
            return new List<HttpRequestParam>();
        }

        protected override string GetRequiredFields()
        {
            return null;
        }
    }
}
