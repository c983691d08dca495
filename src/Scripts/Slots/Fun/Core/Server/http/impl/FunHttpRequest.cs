/*
 * Adapts a FunBaseRequest into the IHttpRequest that FunHttpClient consumes. The constructor
 * captures the method and path and fetches the parameter list once. Cookies, headers and timeouts
 * are set afterwards through public setters.
 */
using Core.Server.http;
using System;
using System.Collections.Generic;
using System.Text;

namespace Scripts.Slots.Fun.Core.Server.http.impl {
    public sealed class FunHttpRequest : IHttpRequest {
        //------------------------------------------------------
        //
        // Constructors
        //
        //------------------------------------------------------
        public FunHttpRequest(FunBaseRequest request, string domaintUri) {
            // This is plain string concatenation with no separator added, so "base/" plus "spin"
            // gives "base/spin". A malformed result makes new Uri throw here.
            RequestUri = new Uri(domaintUri + request.GetRequestPath());
            RequestParams = request.CreateRequestParams();
            RequestMethod = request.GetRequestMethod();
	    // This is the runtime type's short name, for example FunDoorGameRequest, not the declared
	    // base type.
	    ClassName = request.GetType().Name;
        }

	//------------------------------------------------------
	//
	// Properties
	//
	//------------------------------------------------------
	public string ClassName { get; private set; }
        public Uri RequestUri { get; private set; }
        public IList<HttpRequestParam> RequestParams { get; private set; }
        public RequestMethod RequestMethod { get; private set; }
        public IList<Cookies> Cookies { get; set; }

        public IDictionary<string, string> Headers { get; set; }
        public short? TimeOut { get; set; }
        public short? ConnectionTimeOut { get; set; }
	
	public string RequestParamsToStr() {
            var requestParamsStr = new StringBuilder();
	    // Requires a non-null RequestParams. An empty list yields an empty string, and three
	    // params give p1&p2&p3 with no trailing separator.
	    var paramCount = this.RequestParams.Count;
	    for (var i = 0; i < paramCount; i++) {
		requestParamsStr.Append(this.RequestParams[i].ToString());
		if(i != paramCount - 1) {
		    requestParamsStr.Append("&");
		}
	    }			     
	    return requestParamsStr.ToString();
	}

	public override string ToString() {
            return string.Format("URL {0}: [{1}], " +
				 "Request: {2}\n, " +
				 "Cookies: {3}\n, " +
				 "ConnectionTimeOut: {4}\n, " +
				 "TimeOut: {5}\n, " +
				 "Headers: {6}\n",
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
