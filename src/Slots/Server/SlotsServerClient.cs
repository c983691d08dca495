/*
 * Wraps the HTTP layer for game server calls and adds fixed headers and timeouts taken from
 * session state. A single instance is built when the class is first used, and its constructor
 * reads SessionData's platform and slot package for the User-Agent. API requests go through
 * BuildRequest against the production domain or a given base URL. Download requests are passed to
 * the shared client as they are. Every response handler gets the same error and timeout callbacks
 * unless the caller supplies its own, and these callbacks can open a lost-connection popup.
 */
using System;
using System.Collections.Generic;
using BestHTTP;
using Core.Server;
using Core.Server.http;
using Core.Server.http.impl;
using UnitySlot;
using UnityEngine;

namespace Slots.Server
{
    public sealed class SlotsServerClient
    {

        public static SlotsServerClient Instance
        {
            get
            {
                return ClientInstance;
            }
        }

        /// <summary>
        /// One dictionary instance is assigned to every built request, so all API calls share the
        /// same headers.
        /// </summary>
        private readonly IDictionary<string, string> _requiredHeaders;
        private const short ConnectionTimeout = 30;
        private const short Timeout = 30;

        /// <summary>
        /// The headers are fixed at construction, so later changes to Platform or SlotVariables do
        /// not reach them.
        /// </summary>
        private SlotsServerClient()
        {
            LogUtil.D(string.Format("Current platform => " + SessionData.Instance.Platform));
            _requiredHeaders = new Dictionary<string, string>()
            {
                {"User-Agent", string.Format("{0}_client;{1}-mobi;{2} ({3})", SessionData.Instance.Platform, SessionData.Instance.SlotVariables.Package, "3.8.0", "200241")},
                {"x-protocol", PhoneUtils.GetPackage()}
            };
        }

        private string GetBaseUrl()
        {
            return SessionData.Instance.ProductionDomain;
        }
        public void SendRequest(BaseRequest request, BaseResponseHandler.OnSuccessRequestDelegate onSuccessRequest, BaseResponseHandler.OnErrorRequestDelegate onErrorRequest)
        {
			// In offline mode the call returns without sending anything, and neither callback is
			// invoked.
			if (SessionData.Instance.IsOfflineMode)
				return;

            var responseHandler = new BaseResponseHandler(onSuccessRequest, onErrorRequest, OnError,
                OnConnectionTimedOut);
            var httpRequest = BuildRequest(request, GetBaseUrl());
            LogUtil.D(string.Format("[{0}] Request: [{1}]", request.GetType().Name, httpRequest.ToString()));
            HttpClient.SendRequest(httpRequest, responseHandler);
        }

        /// <summary>
        /// Unlike the overload above, this one has no offline check and sends to the given base
        /// URL.
        /// </summary>
        public void SendRequest(string baseUrl, BaseRequest request, BaseResponseHandler.OnSuccessRequestDelegate onSuccessRequest, BaseResponseHandler.OnErrorRequestDelegate onErrorRequest)
        {
            var responseHandler = new BaseResponseHandler(onSuccessRequest, onErrorRequest, OnError, OnConnectionTimedOut);
            var httpRequest = BuildRequest(request, baseUrl);
            LogUtil.D(string.Format("[{0}] Request: [{1}]", request.GetType().Name, httpRequest.ToString()));
            HttpClient.SendRequest(httpRequest, responseHandler);
        }

        /// <summary>
        /// The request is sent as it is, without BuildRequest, so the shared headers and timeouts
        /// are not applied.
        /// </summary>
        public void DownloadSettings(DownloadFileRequest request, BaseResponseHandler.OnSuccessRequestDelegate onSuccessRequest, BaseResponseHandler.OnErrorRequestDelegate onErrorRequest)
        {
            var responseHandler = new BaseResponseHandler(onSuccessRequest, onErrorRequest, OnError, OnConnectionTimedOut);
            LogUtil.D(string.Format("[{0}] Request: [{1}]", request.GetType().Name, request));
            HttpClient.SendRequest(request, responseHandler);
        }


        public void SendDownloadTextFileRequest(DownloadFileRequest request, BaseResponseHandler.OnSuccessRequestDelegate onSuccessRequest, BaseResponseHandler.OnErrorRequestDelegate onErrorRequest)
        {
            var responseHandler = new BaseResponseHandler(onSuccessRequest, onErrorRequest, OnError, OnConnectionTimedOut);
            LogUtil.D(string.Format("[{0}] Request: [{1}]", request.GetType().Name, request));
            HttpClient.SendRequest(request, responseHandler);
        }

        public void SendDownloadBinaryFileRequest(DownloadFileRequest request, BaseResponseHandler.OnSuccessRequestUrlDelegate onSuccessRequest, BaseResponseHandler.OnErrorRequestDelegate onErrorRequest)
        {
            var responseHandler = new BaseResponseHandler(onSuccessRequest, onErrorRequest, OnError, OnConnectionTimedOut);
            HttpClient.SendRequestWithUrl(true, request, responseHandler, null);
        }

		/// <summary>
		/// Lets the caller replace the default error and timeout handlers and receive progress.
		/// DownloadSlots in SessionData uses this path through ServerHelper.
		/// </summary>
		public void SendDownloadBinaryFileRequest(DownloadFileRequest request, BaseResponseHandler.OnSuccessRequestUrlDelegate onSuccessRequest, BaseResponseHandler.OnErrorRequestDelegate onErrorRequest, BaseResponseHandler.OnErrorDelegate onError, BaseResponseHandler.OnConnectionTimedOutDelegate onConnectionTimeout, OnDownloadProgressDelegate onProgress)
		{
			var responseHandler = new BaseResponseHandler(onSuccessRequest, onErrorRequest, onError, onConnectionTimeout, onProgress);
			HttpClient.SendRequestWithUrl(true, request, responseHandler, onProgress);
		}

        /// <summary>
        /// Attaches the shared header dictionary and both 30-unit timeout constants to every
        /// request built here.
        /// </summary>
        private IHttpRequest BuildRequest(BaseRequest request, string domainUri)
        {
            var httpRequest = new HttpRequest(request, domainUri) { Headers = _requiredHeaders, ConnectionTimeOut = ConnectionTimeout,
                TimeOut = Timeout };
            return httpRequest;
        }

        /// <summary>
        /// Always logs the message and stack trace. The lost-connection popup, real or demo
        /// variant, opens only for socket exceptions.
        /// </summary>
        private void OnError(Exception e)
        {
            LogUtil.E(this, e.Message);
            LogUtil.E(this, e.StackTrace);
            string param = SessionData.Instance.IsRealMode ? "LostConnection" : "LostConnectionDemo";
            if (e is System.Net.Sockets.SocketException)
            {
                PopupManager.Open(param);
            }
        }

        /// <summary>
        /// A timeout always opens the lost-connection popup, choosing the demo variant when
        /// IsRealMode is false.
        /// </summary>
        private void OnConnectionTimedOut()
        {
            LogUtil.D("connection time out");
            string param = SessionData.Instance.IsRealMode ? "LostConnection" : "LostConnectionDemo";
            PopupManager.Open(param);
        }

        /// <summary>
        /// Declared before ClientInstance, so the client exists by the time the instance is
        /// constructed.
        /// </summary>
        private static readonly IHttpClient HttpClient = new HttpClient();

        private static readonly SlotsServerClient ClientInstance = new SlotsServerClient();
    }
}
