/*
 * Base for requests that send no parameters. The sealed override hands out a new empty list on
 * each call, and subclasses cannot replace it.
 */
using Core.Server.http;
using System.Collections.Generic;

namespace Scripts.Core.Server.http.impl {
    public abstract class FunEmptyRequest : Scripts.Slots.Fun.Core.Server.http.impl.FunBaseRequest {
        public sealed override IList<HttpRequestParam> CreateRequestParams() {
            return new List<HttpRequestParam>();
        }
    }
}
