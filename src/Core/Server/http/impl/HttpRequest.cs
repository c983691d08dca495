/*
 * Turns a BaseRequest description into the concrete request HttpClient sends. The URI, parameters
 * and method are read once at construction, and the runtime type name becomes ClassName for logs.
 * Cookies, headers and timeouts are left for the caller to set afterwards.
 */
namespace Core.Server.http.impl
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using Core.Server.Request;

    public sealed class HttpRequest : IHttpRequest
    {
        public HttpRequest(BaseRequest request, string domaintUri)
        {
            this.RequestUri = new Uri(domaintUri + request.GetRequestPath());
            RequestParams = request.GetRequestParams();
            this.RequestMethod = request.GetRequestMethod();
            // Uses the runtime type, so a BaseGameRequest is logged as "BaseGameRequest" rather
            // than by its base type.
            this.ClassName = request.GetType().Name;
        }

        public string ClassName { get; private set; }

        public Uri RequestUri { get; private set; }

        public IList<HttpRequestParam> RequestParams { get; private set; }

        public RequestMethod RequestMethod { get; private set; }

        public IList<Cookies> Cookies { get; set; }

        public IDictionary<string, string> Headers { get; set; }

        public short? TimeOut { get; set; }

        public short? ConnectionTimeOut { get; set; }

        public string RequestParamsToStr()
        {
            StringBuilder sb = new StringBuilder();

            // Joins the pairs with "&" and adds no encoding. For example, parameters a=1 and b=2
            // give "a=1&b=2", and an empty list gives "".
            for (int i = 0, l = RequestParams.Count; i < l; i++)
            {
                sb.Append(RequestParams[i].ToString());
                if (i != l - 1)
                    sb.Append("&");
            }

            return sb.ToString();
        }

        public override string ToString()
        {
            return string.Format(
                "URL {0}: [{1}], Request: {2}"+'\n'+", Cookies: {3}"+'\n'+", ConnectionTimeOut: {4}"+'\n'+", TimeOut: {5}"+'\n'+", Headers: {6}"+'\n'+"",
                RequestMethod,
                RequestUri, 
                RequestParamsToStr(),  
                Cookies, 
                ConnectionTimeOut,
                TimeOut,
                StringUtil.Dic2Str(Headers));
        }
    }
}
