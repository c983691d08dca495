/*
 * A single instance, created with the type, keeps one set of request headers. Each SendRequest
 * wraps the caller's success and error delegates, plus this client's logging callbacks for errors
 * and timeouts, in a new FunBaseResponseHandler. It then builds a FunHttpRequest for SessionData's
 * production domain, logs it and hands both to the shared FunHttpClient.
 */
using System;
using System.Collections.Generic;
using Core.Server;
using Core.Server.http;
using Core.Server.http.impl;
using Scripts.Slots.Fun.Core.Server.http.impl;
using UnitySlot;

namespace Scripts.Slots.Fun.Core.Server
{
    /// <summary>
    /// Sends the Fun requests to the session's domain, with the same headers and timeouts as
    /// SlotsServerClient, and hands the answer to the caller through FunBaseResponseHandler.
    /// </summary>
    public sealed class FunSlotsServerClient
    {
        public static FunSlotsServerClient Instance
        {
            get
            {
                return ClientInstance;
            }
        }

        private readonly IDictionary<string, string> _requiredHeaders;
        private const short ConnectionTimeout = 30;
        private const short Timeout = 30;

        /// <summary>
        /// This runs once, during type initialization, so SessionData.Instance must already hold
        /// the platform and package when this class is first used; the headers never change
        /// afterwards.
        /// </summary>
        private FunSlotsServerClient()
        {
            _requiredHeaders = new Dictionary<string, string>()
            {
                {"User-Agent", string.Format("{0}_client;{1}-mobi;{2} ({3})", SessionData.Instance.Platform, SessionData.Instance.SlotVariables.Package, "3.8.0", "200241")},
                {"x-protocol", PhoneUtils.GetPackage()}
            };
        }

        public void SendRequest(FunBaseRequest request, FunBaseResponseHandler.OnSuccessRequestDelegate onSuccessRequest, FunBaseResponseHandler.OnErrorRequestDelegate onErrorRequest)
        {
            // A new handler for each call keeps each caller's delegates apart.
            var responseHandler = new FunBaseResponseHandler(onSuccessRequest, onErrorRequest, OnError, OnConnectionTimedOut);
            var httpRequest = new FunHttpRequest(request, SessionData.Instance.ProductionDomain)
            {
                Headers = _requiredHeaders, ConnectionTimeOut = ConnectionTimeout, TimeOut = Timeout
            };
            LogUtil.D(string.Format("[{0}] Request: [{1}]", request.GetType().Name, httpRequest));
            HttpClient.SendRequest(httpRequest, responseHandler);
        }

        // The handler then gives the caller an empty FunErrorEntity.
        private void OnError(Exception e)
        {
            LogUtil.E(this, e.Message);
        }

        private void OnConnectionTimedOut()
        {
            LogUtil.D("connection time out");
        }

        private static readonly IHttpClient HttpClient = new FunHttpClient();

        private static readonly FunSlotsServerClient ClientInstance = new FunSlotsServerClient();
    }
}
