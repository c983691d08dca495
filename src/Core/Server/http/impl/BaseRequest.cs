/*
 * Base for request descriptions. Subclasses supply the method, path, parameter list and optional
 * field list, and GetRequestParams merges them into the list that is sent.
 */
namespace Core.Server.http.impl
{
    using System.Collections.Generic;

    public abstract class BaseRequest
    {
        public abstract RequestMethod GetRequestMethod();

        public abstract string GetRequestPath();

        protected abstract string GetRequiredFields();

        protected abstract List<HttpRequestParam> CreateRequestParams();

        protected BaseRequest()
        {
        }

        public List<HttpRequestParam> GetRequestParams()
        {
            List<HttpRequestParam> requestParams = this.CreateRequestParams();
            // GetRequiredFields is called twice, so it must return the same value each time.
            // CreateRequestParams must return a non-null, mutable list, because Add is called on
            // it.
            if (this.GetRequiredFields() != null)
            {
                requestParams.Add(new HttpRequestParam("fields", this.GetRequiredFields()));
            }

            return requestParams;
        }
    }
}
