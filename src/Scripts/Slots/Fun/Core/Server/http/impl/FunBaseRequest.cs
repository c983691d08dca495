/*
 * Defines a request as a method, a path and a parameter list; FunHttpRequest reads each of these
 * once when it is constructed.
 */
using Core.Server.http;
using System.Collections.Generic;

namespace Scripts.Slots.Fun.Core.Server.http.impl {
    public abstract class FunBaseRequest {
        public abstract RequestMethod GetRequestMethod();
        public abstract string GetRequestPath();
        public abstract IList<HttpRequestParam> CreateRequestParams();
    }
}
