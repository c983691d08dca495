/*
 * Turns transport results from FunHttpClient into calls on caller-supplied delegates. Status 200,
 * and also 201 in OnRequestFinished, leads to a success delegate unless the body parses to an
 * error. Status 404, status 500 and parse failures lead to the error-entity delegate. Other codes
 * and transport errors go through OnError, which fires both the exception delegate and the
 * error-entity delegate. The constructor chosen decides which success delegate is filled: the
 * first serves OnRequestFinished, and the other two serve OnRequestUrlFinished.
 */
using System;
using Core.Server.http;
using Scripts.Slots.Fun.Core.Server.http.impl;
using Core.Server.Response;
using Newtonsoft.Json;
using Core;
using Scripts.Slots.Fun.Core.Server.Response;

namespace Scripts.Slots.Fun.Core.Server.http.impl {
    public class FunBaseResponseHandler : IResponseHandler {

	public delegate void OnSuccessRequestDelegate(IHttpResponse response);
	public delegate void OnSuccessRequestUrlDelegate(IHttpResponse response, string url);
	public delegate void OnErrorRequestDelegate(FunErrorEntity errorEntity);
	public delegate void OnErrorDelegate(Exception e);
	public delegate void OnConnectionTimedOutDelegate();

        private readonly OnSuccessRequestDelegate _onSuccessRequestDelegate;
        private readonly OnSuccessRequestUrlDelegate _onSuccessRequestUrlDelegate;
	private readonly OnErrorRequestDelegate _onErrorRequestDelegate;
	private readonly OnErrorDelegate _onErrorDelegate;
	private readonly OnConnectionTimedOutDelegate _onConnectionTimedOutDelegate;

	private readonly BestHTTP.OnDownloadProgressDelegate _onDownloadProgressDelegate;

	/// <summary>
	/// Fills only the plain success delegate, so an instance built here pairs with SendRequest, or
	/// with SendRequestWithUrl when sendUrl is false.
	/// </summary>
	public FunBaseResponseHandler(OnSuccessRequestDelegate onSuccessRequestDelegate,
				      OnErrorRequestDelegate onErrorRequestDelegate,
				      OnErrorDelegate onErrorDelegate,
				      OnConnectionTimedOutDelegate onConnectionTimedOutDelegate) {
            this._onSuccessRequestDelegate = onSuccessRequestDelegate;
            this._onErrorRequestDelegate = onErrorRequestDelegate;
            this._onErrorDelegate = onErrorDelegate;
            this._onConnectionTimedOutDelegate = onConnectionTimedOutDelegate;
	}

		/// <summary>
		/// Leaves the plain success delegate null and fills the URL one, which matches
		/// SendRequestWithUrl with sendUrl true.
		/// </summary>
		public FunBaseResponseHandler(OnSuccessRequestUrlDelegate onSuccessRequestDelegate,
				      OnErrorRequestDelegate onErrorRequestDelegate,
				      OnErrorDelegate onErrorDelegate,
				      OnConnectionTimedOutDelegate onConnectionTimedOutDelegate) {
            this._onSuccessRequestUrlDelegate = onSuccessRequestDelegate;
            this._onErrorRequestDelegate = onErrorRequestDelegate;
            this._onErrorDelegate = onErrorDelegate;
            this._onConnectionTimedOutDelegate = onConnectionTimedOutDelegate;
	}

	public FunBaseResponseHandler(OnSuccessRequestUrlDelegate onSuccessRequestDelegate,
				      OnErrorRequestDelegate onErrorRequestDelegate,
				      OnErrorDelegate onErrorDelegate,
				      OnConnectionTimedOutDelegate onConnectionTimedOutDelegate, BestHTTP.OnDownloadProgressDelegate onDownloadProgressDelegate) {
            this._onSuccessRequestUrlDelegate = onSuccessRequestDelegate;
            this._onErrorRequestDelegate = onErrorRequestDelegate;
            this._onErrorDelegate = onErrorDelegate;
            this._onConnectionTimedOutDelegate = onConnectionTimedOutDelegate;
            this._onDownloadProgressDelegate = onDownloadProgressDelegate;
            LogUtil.D("[FunBaseResponseHandler] DownloadProgressDelegate => " + this._onDownloadProgressDelegate);
	}
	


        public void OnRequestUrlFinished(IHttpResponse response, string url) {
            switch (response.GetStatusCode()) {
            // Here a 404 or 500 never reads the body; after the URL is logged, the error delegate
            // gets a fresh, empty FunErrorEntity.
            case ResponseStatusCode.HTTP404:
            case ResponseStatusCode.HTTP500:
		LogUtil.E(this, string.Format("Download slot error: {0}", url));
		_onErrorRequestDelegate(new FunErrorEntity());
		break;
            case ResponseStatusCode.HTTP200:
		// The URL success delegate is null-checked, so a URL request built without a success
		// callback finishes with no call on 200.
		if (_onSuccessRequestUrlDelegate != null) {
				    _onSuccessRequestUrlDelegate(response, url);
		}
		break;
	    default:
                // Any code other than 404, 500 and 200, including 201, is treated as a failure on
                // this path.
                OnError(new Exception(string.Format("An unexpected status code '{0}' recieved.", response.GetStatusCode())));
		break;
            }
        }

	public void OnRequestFinished(IHttpResponse response) {
            switch (response.GetStatusCode()) {
            case ResponseStatusCode.HTTP404:
            case ResponseStatusCode.HTTP500:
		try {
		    // An empty body or a JSON null yields a null result, and the ?? keeps the delegate
		    // from receiving null. Malformed JSON throws and is likewise replaced by an empty
		    // entity.
		    var error = JsonConvert.DeserializeObject<FunErrorEntity>(response.GetBodyAsText());
		    _onErrorRequestDelegate(error ?? new FunErrorEntity());
		} catch {
		    _onErrorRequestDelegate(new FunErrorEntity());
		}
		break;
            case ResponseStatusCode.HTTP200:
            case 201:
		try {
		    // An empty body counts as success without any parsing.
		    if (string.IsNullOrEmpty(response.GetBodyAsText())) {
			_onSuccessRequestDelegate(response);
		    } else {
			// A 200 or 201 body can still carry an error object. Parsing it as
			// FunJsonErrorResponse detects that case, while on success the raw response is passed
			// on unchanged.
			var responseEntity = JsonConvert.DeserializeObject<FunJsonErrorResponse>(response.GetBodyAsText());
			if (responseEntity.Error != null) {
			    _onErrorRequestDelegate(responseEntity.Error);
			} else {
			    _onSuccessRequestDelegate(response);
			}
		    }
		} catch {
		    // This catch also traps anything thrown by the success delegate itself. A body of JSON
		    // null also lands here, because responseEntity is null and reading Error throws.
		    // Either case ends as an empty error entity.
		    LogUtil.D(string.Format("[{0}] Error deserialize response from [{1}]", response.GetRequestName(), response.GetRequestUri()));
 		    _onErrorRequestDelegate(new FunErrorEntity());
		}
		break;
	    default:
                OnError(new Exception(string.Format("An unexpected status code '{0}' recieved.", response.GetStatusCode())));
		break;
            }
	}

	/// <summary>
	/// Calls both delegates in order, so one failure reaches the caller twice: first as the
	/// exception, then as an empty error entity. Neither delegate is null-checked, so a null for
	/// either throws here.
	/// </summary>
	public void OnError(Exception e) {
            _onErrorDelegate(e);
            _onErrorRequestDelegate(new FunErrorEntity());
	}

        /// <summary>
        /// Only the timeout delegate runs; neither error delegate is called.
        /// </summary>
        public void OnConnectionTimedOut() {
            _onConnectionTimedOutDelegate();
        }
    }
}
