/*
 * Sends IHttpRequest descriptions through BestHTTP and feeds each outcome back to an
 * IResponseHandler. Every send builds an HTTPRequest whose completion callback maps the final
 * library state to a handler method. It then copies parameters, cookies, headers and timeouts onto
 * the request before calling Send. Both send methods build the request the same way. The URL
 * variant can also report the absolute URI and attach a progress callback.
 */
namespace Core.Server.http.impl
{
    using System;

    using BestHTTP;

    public sealed class HttpClient : IHttpClient
    {
        public void SendRequest(IHttpRequest request, IResponseHandler responseHandler)
        {
            // The callback runs when the library completes the request, after Send has returned.
            // Each HttpResponse wrapper captures the request's class name and URI for logging and
            // routing.
            HTTPRequest httpRequest = new HTTPRequest(request.RequestUri, FromRequestType(request.RequestMethod),
                (req, resp) =>
                    {
                        // Any final state not listed here reaches no handler method, so the caller
                        // gets no callback for it.
                        switch (req.State)
                        {
                            case HTTPRequestStates.Finished:
                                responseHandler.OnRequestFinished(new HttpResponse(resp,request));
                                break;
                            case HTTPRequestStates.Error:
                                responseHandler.OnError(req.Exception);
                                break;
                            case HTTPRequestStates.ConnectionTimedOut:
                            case HTTPRequestStates.TimedOut:
                                responseHandler.OnConnectionTimedOut();
                                break;
                        }
                    });
            if (request.RequestParams != null)
            {
                // Each parameter becomes a library form field, using the text value formed when
                // the HttpRequestParam was built.
                foreach (HttpRequestParam param in request.RequestParams)
                {
                    httpRequest.AddField(param.Name, param.Value);
                }
            }

            if (request.Cookies != null)
            {
                foreach (Cookies cookie in request.Cookies)
                {
                    // Cookies are converted one by one into BestHTTP cookies carrying the same
                    // name and value.
                    httpRequest.Cookies.Add(new BestHTTP.Cookies.Cookie(cookie.Name, cookie.Value));
                }
            }

            if (request.Headers != null)
            {
                foreach (var item in request.Headers)
                {
                    httpRequest.AddHeader(item.Key, item.Value);
                }
            }

            // Timeouts are whole seconds held as short, so the largest value is 32767 seconds.
            // Null leaves the library default in place.
            if (request.TimeOut != null)
            {
                httpRequest.Timeout = TimeSpan.FromSeconds(request.TimeOut.Value);
            }

            if (request.ConnectionTimeOut != null)
            {
                httpRequest.ConnectTimeout = TimeSpan.FromSeconds(request.ConnectionTimeOut.Value);
            }

            // This is a static, process-wide setting that each send overwrites: pooled connections
            // idle for 10 seconds are closed.
            HTTPManager.MaxConnectionIdleTime = TimeSpan.FromSeconds(10);
            
            // False leaves the library free to retry a failed request.
            httpRequest.DisableRetry = false;
            
            httpRequest.Send();
        }

        private static HTTPMethods FromRequestType(RequestMethod requestMethod)
        {
            switch (requestMethod)
            {
                case RequestMethod.Get:
                    return HTTPMethods.Get;
                case RequestMethod.Post:
                    return HTTPMethods.Post;
                case RequestMethod.Put:
                    return HTTPMethods.Put;
                case RequestMethod.Delete:
                    return HTTPMethods.Delete;
            }

            // An unmapped RequestMethod throws synchronously to the caller of the send method,
            // before any request is sent.
            throw new Exception("This request type is not supported.");
        }

        /// <summary>
        /// sendUrl picks the handler method for a finished response: true calls
        /// OnRequestUrlFinished with the sent URI, and false calls OnRequestFinished.
        /// </summary>
        public void SendRequestWithUrl(bool sendUrl, IHttpRequest request, IResponseHandler responseHandler, OnDownloadProgressDelegate progressDelegate = null)
        {
            HTTPRequest httpRequest = new HTTPRequest(request.RequestUri, FromRequestType(request.RequestMethod),
                (req, resp) =>
                {
                    switch (req.State)
                    {
                        case HTTPRequestStates.Finished:
                            if (sendUrl)
                            {
                                responseHandler.OnRequestUrlFinished(new HttpResponse(resp, request), req.Uri.AbsoluteUri);
                            }
                            else
                            {
                                responseHandler.OnRequestFinished(new HttpResponse(resp, request));
                            }
                            break;
                        case HTTPRequestStates.Error:
                            responseHandler.OnError(req.Exception);
                            break;
                        case HTTPRequestStates.ConnectionTimedOut:
                        case HTTPRequestStates.TimedOut:
                            responseHandler.OnConnectionTimedOut();
                            break;
                    }
                });
            if (request.RequestParams != null)
            {
                foreach (HttpRequestParam param in request.RequestParams)
                {
                    httpRequest.AddField(param.Name, param.Value);
                }
            }

            if (request.Cookies != null)
            {
                foreach (Cookies cookie in request.Cookies)
                {
                    httpRequest.Cookies.Add(new BestHTTP.Cookies.Cookie(cookie.Name, cookie.Value));
                }
            }

            if (request.Headers != null)
            {
                foreach (var item in request.Headers)
                {
                    httpRequest.AddHeader(item.Key, item.Value);
                }
            }

            if (request.TimeOut != null)
            {
                httpRequest.Timeout = TimeSpan.FromSeconds(request.TimeOut.Value);
            }

            if (request.ConnectionTimeOut != null)
            {
                httpRequest.ConnectTimeout = TimeSpan.FromSeconds(request.ConnectionTimeOut.Value);
            }

            if (progressDelegate != null)
            {
                // The delegate is assigned as the library's own progress callback, so progress
                // reports bypass the response handler.
                httpRequest.OnProgress = progressDelegate;
            }

            HTTPManager.MaxConnectionIdleTime = TimeSpan.FromSeconds(10);

            httpRequest.DisableRetry = false;

            httpRequest.Send();
        }
    }
}
