/*
 * Fetches the form settings of one cashier system with a GET whose path embeds the system name,
 * passing the currency as the only parameter.
 */
using System.Collections.Generic;
using Core.Server.http;
using Core.Server.http.impl;
using Newtonsoft.Json.Linq;

namespace Core.Server.Request
{
    public sealed class CashierSettingRequest : BaseRequest
    {
        private string _sysName;
        private string _currency;

        public string Currency
        {
            set { _currency = value; }
        }

        public string SysName
        {
            set { _sysName = value; }
        }

        public override RequestMethod GetRequestMethod()
        {
            return RequestMethod.Get;
        }

        public override string GetRequestPath()
        {
            // The name is inserted as given: SysName "card" gives /cashier/forms/card.json, and an
            // unset name leaves /cashier/forms/.json.
            return string.Format("/cashier/forms/{0}.json", _sysName);
        }

        protected override string GetRequiredFields()
        {
            return null;
        }

        protected override List<HttpRequestParam> CreateRequestParams()
        {
            var list = new List<HttpRequestParam>
            {
                new HttpRequestParam("currency", _currency)
            };

            return list;
        }

        public override string ToString()
        {
            return string.Format("SysName: {0}, Currency: {1}", _sysName, _currency);
        }
    }
}
