/*
 * Wraps a BestHTTP response behind IHttpResponse. The request's class name and absolute URI are
 * copied at construction, so handlers can log and route without the request. Body text and the
 * cookie list are built on first use and cached, while the binary and texture accessors read the
 * library response on every call.
 */
namespace Core.Server.http.impl
{
    using System.Collections.Generic;

    using BestHTTP;

    using UnityEngine;

    public sealed class HttpResponse : IHttpResponse
    {
        private readonly HTTPResponse _httpResponse;

        private string _responseBodyAsText;

        private string _requestClassName;

        private string _requestUri;

        private List<Cookies> _cookies;

        public HttpResponse(HTTPResponse httpResponse, IHttpRequest request)
        {
            this._httpResponse = httpResponse;
            this._requestClassName = request.ClassName;
            this._requestUri = request.RequestUri.AbsoluteUri;
        }

        public int GetStatusCode()
        {
            return this._httpResponse.StatusCode;
        }

        public string GetBodyAsText()
        {
            // Caches the text after the first read. A null DataAsText is not cached, so it is read
            // again on the next call.
            return this._responseBodyAsText ?? (this._responseBodyAsText = this._httpResponse.DataAsText);
        }

        public string GetDecodedText()
        {
            return StringUtil.DecodeJson(GetBodyAsText());
        }

        public string GetRequestName()
        {
            return this._requestClassName;
        }

        public string GetRequestUri()
        {
            return this._requestUri;
        }


        public byte[] GetBodyAsBinary()
        {
            return _httpResponse.Data;
        }

        public Texture2D GetBodyAsTexture()
        {
            return _httpResponse.DataAsTexture2D;
        }

        public List<Cookies> GetCookies()
        {
            // Returns the same list instance on each call, so changes a caller makes to it are
            // seen by later callers.
            if (_cookies != null)
            {
                return _cookies;
            }

            _cookies = new List<Cookies>();

            // A response without cookies yields an empty list, not null.
            if (_httpResponse.Cookies != null)
            {
                foreach (var item in _httpResponse.Cookies)
                {
                    _cookies.Add(new Cookies(item.Name, item.Value));
                }
            }

            return _cookies;
        }

        /// <summary>
        /// Exposes the underlying library object for code that needs members this wrapper does not
        /// forward.
        /// </summary>
        public object GetOriginalResponseObject()
        {
            return _httpResponse;
        }
    }
}
