/*
 * Turns finished HTTP exchanges into caller callbacks. Status 200 or 304 leads to the success
 * callback unless the JSON body carries an error object. Status 403, 404 or 500 leads to the
 * error-data callback, carrying the error the body describes. The constructor chosen decides
 * whether a response-only or a response-plus-URL success callback is registered, and HttpClient
 * routes each completion to OnRequestFinished or OnRequestUrlFinished to match. Transport errors
 * and unexpected codes go through OnError, which reports the exception and then a synthetic
 * ErrorData. Timeouts go straight to the timeout callback.
 */
namespace Core.Server.http.impl
{
    using System;
    using System.Net.Sockets;

    using BestHTTP;

    using Core.Server;
    using Core.Server.Request;
    using Core.Server.Response;

    using Newtonsoft.Json;

    using UnityEngine;

    using Debug = UnityEngine.Debug;

    public class BaseResponseHandler : IResponseHandler
    {
        /// <summary>
        /// Read only by OnRequestFinished. It stays null when one of the URL-style constructors is
        /// used.
        /// </summary>
        private readonly OnSuccessRequestDelegate _onSuccessRequestDelegate;

        /// <summary>
        /// Read only by OnRequestUrlFinished. It stays null when the first constructor is used.
        /// </summary>
        private readonly OnSuccessRequestUrlDelegate _onSuccessRequestUrlDelegate;

        private readonly OnErrorRequestDelegate _onErrorRequestDelegate;

        private readonly OnErrorDelegate _onErrorDelegate;

        private readonly OnConnectionTimedOutDelegate _onConnectionTimedOutDelegate;

        private readonly OnDownloadProgressDelegate _onDownloadProgressDelegate;

        /// <summary>
        /// Leaves the URL success callback and the progress callback null, so a handler built this
        /// way reports success only through OnRequestFinished.
        /// </summary>
        public BaseResponseHandler(
            OnSuccessRequestDelegate onSuccessRequestDelegate,
            OnErrorRequestDelegate onErrorRequestDelegate,
            OnErrorDelegate onErrorDelegate, 
            OnConnectionTimedOutDelegate onConnectionTimedOutDelegate)
        {
            this._onSuccessRequestDelegate = onSuccessRequestDelegate;
            this._onErrorRequestDelegate = onErrorRequestDelegate;
            this._onErrorDelegate = onErrorDelegate;
            this._onConnectionTimedOutDelegate = onConnectionTimedOutDelegate;
        }

        public BaseResponseHandler(
            OnSuccessRequestUrlDelegate onSuccessRequestDelegate,
            OnErrorRequestDelegate onErrorRequestDelegate,
            OnErrorDelegate onErrorDelegate,
            OnConnectionTimedOutDelegate onConnectionTimedOutDelegate)
        {
            this._onSuccessRequestUrlDelegate = onSuccessRequestDelegate;
            this._onErrorRequestDelegate = onErrorRequestDelegate;
            this._onErrorDelegate = onErrorDelegate;
            this._onConnectionTimedOutDelegate = onConnectionTimedOutDelegate;
        }

        public BaseResponseHandler(
            OnSuccessRequestUrlDelegate onSuccessRequestDelegate,
            OnErrorRequestDelegate onErrorRequestDelegate,
            OnErrorDelegate onErrorDelegate,
            OnConnectionTimedOutDelegate onConnectionTimedOutDelegate,
            OnDownloadProgressDelegate onDownloadProgressDelegate)
        {
            this._onSuccessRequestUrlDelegate = onSuccessRequestDelegate;
            this._onErrorRequestDelegate = onErrorRequestDelegate;
            this._onErrorDelegate = onErrorDelegate;
            this._onConnectionTimedOutDelegate = onConnectionTimedOutDelegate;
            this._onDownloadProgressDelegate = onDownloadProgressDelegate;
            LogUtil.D("[BaseResponseHandler] DownloadProgressDelegate => " + this._onDownloadProgressDelegate);
        }


        /// <summary>
        /// Handles completions sent through HttpClient.SendRequestWithUrl with sendUrl true. The
        /// url argument is the absolute URI of the request as sent.
        /// </summary>
        public void OnRequestUrlFinished(IHttpResponse response, string url)
        {
            switch (response.GetStatusCode())
            {
                case ResponseStatusCode.HTTP404:
                case ResponseStatusCode.HTTP500:
                    {
                        LogUtil.E(this, string.Format("Download slot error: {0}", url));
                        // Both 404 and 500 are reported as ErrorData(500), and the body is not
                        // parsed.
                        _onErrorRequestDelegate.Invoke(new Core.Server.Response.ErrorData(500));
                    }
                    break;
                case ResponseStatusCode.HTTP200:
                case ResponseStatusCode.HTTP304:
                    // A success passes the raw response on without any JSON parsing.
                    if (_onSuccessRequestUrlDelegate != null)
                    {
                        _onSuccessRequestUrlDelegate(response, url);
                    }
                    break;
                default:
                {
                    // Any other code, for example 403, becomes an exception routed through
                    // OnError, so the error callback receives ErrorData(500).
                    OnError(
                        new Exception(string.Format(
                        "An unexpected status code '{0}' recieved.", response.GetStatusCode())));
                    break;
                }
            }
        }

        public void OnRequestFinished(IHttpResponse response)
        {
            LogUtil.D(response.GetStatusCode().ToString());
            
            // Compares with DownloadFileRequest.ClassName, so download bodies are never decoded
            // and logged as text.
            if (response.GetRequestName() != "DownloadFileRequest")
            {
                LogUtil.D(string.Format("[{0}] Message: [{1}]", response.GetRequestName(), response.GetDecodedText()));
            }
            switch (response.GetStatusCode())
            {
                case  ResponseStatusCode.HTTP403:
                case  ResponseStatusCode.HTTP404:
                case  ResponseStatusCode.HTTP500:
                {
                    if (_onErrorRequestDelegate != null)
                    {
                        try
                        {
                            // The error body is read as a BaseJsonResponse, and its top-level
                            // State is copied onto the Error object so the callback sees both.
                            BaseJsonResponse errorResponse  =
                                JsonConvert.DeserializeObject<BaseJsonResponse>(
                                    response.GetBodyAsText());
                            errorResponse.Error.State = errorResponse.State;
                            _onErrorRequestDelegate(errorResponse.Error);
                        }
                        catch
                        {
                            // Any failure above falls back to a default ErrorData. This covers an
                            // unparsable body, and also a null result or a null Error property,
                            // both of which throw when State is copied.
                            _onErrorRequestDelegate(new Core.Server.Response.ErrorData());
                        }
                    }
                    break;
                }
                case  ResponseStatusCode.HTTP200:
                case  ResponseStatusCode.HTTP304:
                    {
                    try
                        {
                            BaseJsonResponse jsonResponse =
                                JsonConvert.DeserializeObject<BaseJsonResponse>(
                                    response.GetBodyAsText());

                            // A 200 can still carry an application error. A non-null Error diverts
                            // the response to the error callback instead of the success callback.
                            if (jsonResponse.Error != null)
                            {
                                jsonResponse.Error.State = jsonResponse.State;

                                // On an invalid-login error the same body is parsed again as
                                // AuthData so that any email it carries is kept in
                                // SessionData.TempUserEmail.
                                if (jsonResponse.Error.ContainCode(ErrorCode.USER_INVALID_LOGIN))
                                {
                                    JsonDataResponse<AuthData> res =
                                        JsonConvert.DeserializeObject<JsonDataResponse<AuthData>>(
                                            response.GetBodyAsText(),
                                            ServerHelper.jsonSettings);

                                    // The email is stored only when the result, its Data and a
                                    // non-empty Email are all present.
                                    if (res != null && res.Data != null && !string.IsNullOrEmpty(res.Data.Email))
                                    {
                                        SessionData.Instance.TempUserEmail = res.Data.Email;
                                    }
                                }

                                if (_onErrorRequestDelegate != null)
                                {
                                    _onErrorRequestDelegate(jsonResponse.Error);
                                }
                            }
                            else
                            {
                                if (_onSuccessRequestDelegate != null)
                                {
                                    _onSuccessRequestDelegate(response);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            if (response.GetRequestUri().Contains(".") == false)
                            {
                                LogUtil.D(string.Format(
                                    "[{0}] Error deserialize response from [{1}]\n {2}",
                                    response.GetRequestName(),
                                    response.GetRequestUri(), e.StackTrace));
                            }

                            // A body that does not parse as BaseJsonResponse is still treated as
                            // success, so success callbacks must cope with bodies that are not
                            // JSON.
                            if (_onSuccessRequestDelegate != null)
                            {
                                _onSuccessRequestDelegate(response);
                            }
                        }
                        break;
                    }

                default:
                    {
                        // For example, a 401 ends here and, through OnError, reaches the error
                        // callback as ErrorData(500).
                        OnError(new Exception(
                            string.Format("An unexpected status code '{0}' recieved.",
                                response.GetStatusCode())));
                        break;
                    }
            }
        }

        /// <summary>
        /// Reports the raw exception first, then logs it, then maps it to an ErrorData: 503 for a
        /// SocketException and 500 for anything else. Anything else includes a null exception and
        /// the exceptions built here for unexpected status codes.
        /// </summary>
        public void OnError(Exception e)
        {
            _onErrorDelegate(e);
            LogUtil.E(e);

            if (_onErrorRequestDelegate != null)
            {
                if (e is SocketException)
                {
                    _onErrorRequestDelegate(new ErrorData(503));
                }
                else
                {
                    _onErrorRequestDelegate(new ErrorData(500));
                }
            }
        }

        /// <summary>
        /// HttpClient calls this for both the ConnectionTimedOut state and the TimedOut state.
        /// </summary>
        public void OnConnectionTimedOut()
        {
            _onConnectionTimedOutDelegate();
        }

        public delegate void OnSuccessRequestDelegate(IHttpResponse response);

        public delegate void OnSuccessRequestUrlDelegate(IHttpResponse response, string url);

        /// <summary>
        /// Receives either the ErrorData parsed from the body or a synthesized one that carries
        /// only a numeric code.
        /// </summary>
        public delegate void OnErrorRequestDelegate(Core.Server.Response.ErrorData errorData);

        public delegate void OnErrorDelegate(Exception e);

        public delegate void OnConnectionTimedOutDelegate();
    }
}
