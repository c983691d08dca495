/*
 * Builds a GET for the full cashier history, carrying the page, page size, system name and
 * currency in the path's query string. The setters only fill private fields. The first call to
 * CreateRequestParams freezes those fields into a cached list. GetRequestPath then turns that list
 * into "?p1&p2&p3&p4", using each parameter's ToString form.
 */
using System.Collections.Generic;
using System.Text;
using Core.Server.http;
using Core.Server.http.impl;

namespace Core.Server.Request
{
    public class CashierFullHistoryRequest : BaseRequest
    {
        private int _page;
        private int _pageSize;

        private string _opSysName;
        private string _currency;

        /// <summary>
        /// Caches the parameter list. Once it is built, later setter calls no longer change what
        /// the request sends.
        /// </summary>
        private List<HttpRequestParam> _httpParams;

        public string OpSysName
        {
            set { _opSysName = value; }
        }

        public int PageSize
        {
            set { _pageSize = value; }
        }

        public int Page
        {
            set { _page = value; }
        }

        public string Currency
        {
            set { _currency = value; }
        }

        public override RequestMethod GetRequestMethod()
        {
            return RequestMethod.Get;
        }

        public override string GetRequestPath()
        {
            // Calls CreateRequestParams, so asking for the path is enough to freeze the current
            // field values into the cache.
            return string.Format("/cashier/fullhistory.json{0}", GetMethodParams(CreateRequestParams()));
        }

        protected override string GetRequiredFields()
        {
            return null;
        }

        protected override List<HttpRequestParam> CreateRequestParams()
        {
            if (_httpParams == null)
            {
                _httpParams = new List<HttpRequestParam>
                {
                    new HttpRequestParam("page", _page),
                    new HttpRequestParam("perpage", _pageSize),
                    new HttpRequestParam("sysname", _opSysName),
                    new HttpRequestParam("currency", _currency)
                };
            }
            return _httpParams;
        }

        private string GetMethodParams(List<HttpRequestParam> requestParams)
        {
            var stringBuilder = new StringBuilder();

            if (requestParams != null)
            {
                var size = requestParams.Count;

                // The question mark is written only when there is at least one parameter, so an
                // empty list yields an empty suffix and the bare path.
                if (size > 0)
                {
                    stringBuilder.Append("?");
                }

                for (var i = 0; i < size; i++)
                {
                    var param = requestParams[i];

                    stringBuilder.Append(param.ToString());

                    // Ampersands go only between parameters, so with four parameters the loop
                    // writes three separators and none at the end.
                    if (i != size - 1)
                    {
                        stringBuilder.Append("&");
                    }
                }
            }

            return stringBuilder.ToString();
        }

        public override string ToString()
        {
            return string.Format("Page: {0}, PageSize: {1}, OpSysName: {2}, Currency: {3}", _page, _pageSize, _opSysName, _currency);
        }
    }
}
