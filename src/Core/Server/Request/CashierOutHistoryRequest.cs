/*
 * Requests one page of cash-out history for a currency with a GET to /cashier/cashout.json, the
 * same path that CashierOutRequest posts to. The three setters are write-only, and
 * CreateRequestParams builds a new list each time, so values set after construction take effect.
 */
using System.Collections.Generic;
using Core.Server.http.impl;
using Core.Server.http;

namespace Core.Server.Request
{
    public sealed class CashierOutHistoryRequest : BaseRequest
    {
        private int _page;
        private int _pageSize;
        private string _currency;

        public int Page
        {
            set { _page = value; }
        }

        public int PageSize
        {
            set { _pageSize = value; }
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
            return "/cashier/cashout.json";
        }

        protected override string GetRequiredFields()
        {
            return null;
        }

        protected override List<HttpRequestParam> CreateRequestParams()
        {
            // Page and perpage stay 0 unless their setters are called before the parameters are
            // built.
            var list = new List<HttpRequestParam>
            {
                new HttpRequestParam("page", _page),
                new HttpRequestParam("perpage", _pageSize),
                new HttpRequestParam("currency", _currency)
            };

            return list;
        }

        public override string ToString()
        {
            return string.Format("Page: {0}, PageSize: {1}, Currency: {2}", _page, _pageSize, _currency);
        }
    }
}
