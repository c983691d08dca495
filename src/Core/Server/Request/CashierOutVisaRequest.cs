/*
 * A cash-out variant that sends the base method, sum, currency and number, then appends the
 * cardholder name as requisites[cardholder].
 */
using System.Collections.Generic;
using Core.Server.http;
using Core.Server.http.impl;

namespace Core.Server.Request
{
    public sealed class CashierOutVisaRequest : CashierOutRequest
    {
        private string _cardhoder;

        public string Cardholder
        {
            set { _cardhoder = value; }
        }

        protected override List<HttpRequestParam> CreateRequestParams()
        {
            var list = base.CreateRequestParams();
            list.Add(new HttpRequestParam("requisites[cardholder]", _cardhoder));
            return list;
        }

        public override string ToString()
        {
            // Appends the cardholder to the base text, so the output lists all five values in one
            // line.
            return string.Format("{0}, Cardholder: {1}", base.ToString(), _cardhoder);
        }
    }
}
