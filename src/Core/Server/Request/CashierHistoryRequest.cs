/*
 * Describes a GET to /cashier/history.json for one page of cashier history, filtered by an
 * operation system name. The settings are write-only, and a fresh parameter list is built on every
 * call, so values set after creation are still sent.
 */
using System.Collections.Generic;
using Core.Server.http;
using Core.Server.http.impl;

namespace Core.Server.Request
{
    public sealed class CashierHistoryRequest : BaseRequest
    {
        private int _page;

        private int _pageSize;

        private string _opSysName;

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

        public override RequestMethod GetRequestMethod()
        {
            return RequestMethod.Get;
        }

        public override string GetRequestPath()
        {
            return "/cashier/history.json";
        }

        protected override string GetRequiredFields()
        {
            return null;
        }

        protected override List<HttpRequestParam> CreateRequestParams()
        {
            // Page and perpage go out as 0 if their setters were never called before the list is
            // built.
            var list = new List<HttpRequestParam>
            {
                new HttpRequestParam("page", _page),
                new HttpRequestParam("perpage", _pageSize),
                new HttpRequestParam("sysname", _opSysName)
            };

            return list;
        }

        public override string ToString()
        {
            return string.Format("Page: {0}, PageSize: {1}, OpSysName: {2}", _page, _pageSize, _opSysName);
        }
    }
}
