/*
 * Translates the app's IHttpRequest into BestHTTP requests and reports their outcome to an
 * IResponseHandler. SendRequest builds the request through newHTTPRequest, which puts parameters
 * in the query string for GET and in form fields for other methods. SendRequestWithUrl always adds
 * parameters as fields and can also report the final URI and download progress. Both methods copy
 * cookies, headers and timeouts and install a callback that maps BestHTTP's request state to
 * OnRequestFinished, OnError or OnConnectionTimedOut. They then call Send, and the handler is
 * reached only through that callback.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BestHTTP;
using BestHTTP.Cookies;

namespace Core.Server.http.impl {
    public sealed class FunHttpClient : IHttpClient {
        //------------------------------------------------------
        //
        // Methods
        //
        //------------------------------------------------------
        public void SendRequest(IHttpRequest request, IResponseHandler responseHandler) {
            // The choice between query string and form fields is made inside newHTTPRequest from
            // the mapped method, before any cookie or header is added.
            var httpRequest = newHTTPRequest(
                request);

            if (request.Cookies != null) {
                var cookies = request.Cookies;

                // Each cookie is copied into a new BestHTTP Cookie using only its name and value.
                foreach (var cookie in cookies) {
                    httpRequest.Cookies.Add(new Cookie(
                        cookie.Name,
                        cookie.Value));
                }
            }

            if (request.Headers != null) {
                var headers = request.Headers;

                foreach (var header in headers) {
                    httpRequest.AddHeader(header.Key, header.Value);
                }
            }

            if (request.TimeOut.HasValue) {
                // TimeOut counts whole seconds held in a short; for example 30 becomes a 30-second
                // TimeSpan. With no value, the property is left as BestHTTP set it.
                httpRequest.Timeout = TimeSpan.FromSeconds(request.TimeOut.Value);
            }

            if (request.ConnectionTimeOut.HasValue) {
                httpRequest.ConnectTimeout = TimeSpan.FromSeconds(request.ConnectionTimeOut.Value);
            }

	    // Only four states lead to a handler call: Finished, Error, ConnectionTimedOut and
	    // TimedOut. Any other state the callback sees, such as Aborted, falls through the switch
	    // and the handler hears nothing.
	    httpRequest.Callback = (requestInfo, requestResponse) => {
		switch (requestInfo.State) {
                case HTTPRequestStates.Finished:
                    // Finished covers every status code; the handler, not this client, decides
                    // what a 404 or 500 means.
                    responseHandler.OnRequestFinished(new HttpResponse(requestResponse, request));
                    break;
                case HTTPRequestStates.Error:
                    responseHandler.OnError(requestInfo.Exception);
                    break;
                case HTTPRequestStates.ConnectionTimedOut:
                case HTTPRequestStates.TimedOut:
                    // Both timeout kinds collapse into the same handler call, so the handler
                    // cannot tell a connect timeout from an overall one.
                    responseHandler.OnConnectionTimedOut();
                    break;
		}
            };
	    httpRequest.Send();
        }

        /// <summary>
        /// Unlike SendRequest, this method adds parameters as form fields even for GET. Its
        /// callback is passed to the constructor instead of being assigned afterwards.
        /// </summary>
        public void SendRequestWithUrl(bool sendUrl, IHttpRequest request, IResponseHandler responseHandler, BestHTTP.OnDownloadProgressDelegate progressDelegate = null) {
	    var httpRequest = new BestHTTP.HTTPRequest(
                    request.RequestUri,
                    FromRequestType(request.RequestMethod),
                    (requestInfo, requestResponse) => {
                        switch (requestInfo.State) {
                            case HTTPRequestStates.Finished:
                                if(sendUrl)
                                {
                                    // With sendUrl set, the handler gets the request's CurrentUri
                                    // as an absolute string alongside the response; otherwise this
                                    // takes the same path as SendRequest.
                                    responseHandler.OnRequestUrlFinished(new HttpResponse(requestResponse, request), requestInfo.CurrentUri.AbsoluteUri);
                                } else {
                                    responseHandler.OnRequestFinished(new HttpResponse(requestResponse, request));
                                }


                                break;
                            case HTTPRequestStates.Error:
                                responseHandler.OnError(requestInfo.Exception);
                                break;
                            case HTTPRequestStates.ConnectionTimedOut:
                            case HTTPRequestStates.TimedOut:
                                responseHandler.OnConnectionTimedOut();
                                break;
                        }
                    });

            if (request.RequestParams != null) {
                var requestParams = request.RequestParams;

                foreach (var requestParam in requestParams) {
                    httpRequest.AddField(requestParam.Name, requestParam.Value);
                }
            }

            if (request.Cookies != null) {
                var cookies = request.Cookies;

                foreach (var cookie in cookies) {
                    httpRequest.Cookies.Add(new Cookie(
                        cookie.Name,
                        cookie.Value));
                }
            }

	    if (request.Headers != null) {
                var headers = request.Headers;

                foreach (var header in headers) {
                    httpRequest.AddHeader(header.Key, header.Value);
                }
            }

	    if (request.TimeOut.HasValue) {
                httpRequest.Timeout = TimeSpan.FromSeconds(request.TimeOut.Value);
            }

            if (request.ConnectionTimeOut.HasValue) {
                httpRequest.ConnectTimeout = TimeSpan.FromSeconds(request.ConnectionTimeOut.Value);
            }

            if (progressDelegate != null)
            {
                // The progress callback is assigned only when one is given, so a null argument
                // leaves BestHTTP's OnProgress untouched.
                httpRequest.OnProgress = progressDelegate;
            }

			httpRequest.Send();
        }

        //------------------------------------------------------
        //
        // Private methods
        //
        //------------------------------------------------------
        private HTTPRequest newHTTPRequest(IHttpRequest request) {
            HTTPRequest result = null;
            var httpMethod = FromRequestType(request.RequestMethod);

            if (request.RequestParams != null) {
                // For GET, parameters (a, 1) and (b, x y) become "?a=1&b=x%20y". That text is
                // appended to the URI's string form and parsed again into a new Uri.
                if (httpMethod == HTTPMethods.Get) {
                    result = new HTTPRequest(new Uri(request.RequestUri + NewGetRequestQuery(request.RequestParams)), FromRequestType(request.RequestMethod));
                } else {
                    result = new HTTPRequest(request.RequestUri, httpMethod);

                    var requestParams = request.RequestParams;

                    foreach (var requestParam in requestParams) {
                        result.AddField(requestParam.Name, requestParam.Value);
                    }
                }
            } else {
                // A null parameter list takes this branch; an empty but non-null list goes through
                // the branches above.
                result = new HTTPRequest(request.RequestUri, FromRequestType(request.RequestMethod));
            }

            return result;
        }

        /// <summary>
        /// Builds "?a=1&amp;b=2" from the list; names and values are appended escaped. An empty
        /// list gives just "?".
        /// </summary>
        private string NewGetRequestQuery(IList<HttpRequestParam> requestParams) {
            var result = new StringBuilder("?");


            for (var i = 0; i < requestParams.Count; i++) {
                if (i > 0) {
                    result.Append("&");
                }

                result.Append(Uri.EscapeDataString(requestParams[i].Name ?? string.Empty)).Append("=").Append(Uri.EscapeDataString(requestParams[i].Value ?? string.Empty));
            }

            return result.ToString();
        }

        /// <summary>
        /// Maps the four supported RequestMethod values one to one, and anything else throws. In
        /// both send methods this runs before any BestHTTP request is built or sent.
        /// </summary>
        private HTTPMethods FromRequestType(RequestMethod requestMethod) {
            switch (requestMethod) {
                case RequestMethod.Get:
                    return HTTPMethods.Get;
                case RequestMethod.Post:
                    return HTTPMethods.Post;
                case RequestMethod.Put:
                    return HTTPMethods.Put;
                case RequestMethod.Delete:
                    return HTTPMethods.Delete;
                default:
                    throw new Exception("This request type is not supported.");
            }
        }
    }
}
