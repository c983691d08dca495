/*
 * Posts a card payment to a path chosen by the caller, such as the sample in the constructor's
 * documentation. It sends an optional saved card id, the amount and the currency. The path is
 * fixed at construction, while card, sum and currency are write-only and are read only when the
 * parameter list is built.
 */
using System.Collections.Generic;
using System.Globalization;
using Core.Server.http;
using Core.Server.http.impl;

namespace Core.Server.Request
{
    public sealed class CashierPayCardRequest : BaseRequest
    {
        private readonly string _methodUrl;

        private string _card;
        private double _sum;
        private string _currency;

        /// <param name="methodUrl">
        /// Sample: "/cashier/pay/terminal.json"
        /// 
        /// url для отправки запроса;
        /// см. в запросе /cashier
        /// </param>
        public CashierPayCardRequest(string methodUrl)
        {
            _methodUrl = methodUrl;
        }

        public string Card
        {
            set { _card = value; }
        }

        public string Currency
        {
            set { _currency = value; }
        }

        public double Sum
        {
            set { _sum = value; }
        }

        public override RequestMethod GetRequestMethod()
        {
            return RequestMethod.Post;
        }

        public override string GetRequestPath()
        {
            return _methodUrl;
        }

        protected override string GetRequiredFields()
        {
            return null;
        }

        protected override List<HttpRequestParam> CreateRequestParams()
        {
            var list = new List<HttpRequestParam>();

            // card_id is left out for a null or empty card, so in that case only sum and currency
            // are sent.
            if (!string.IsNullOrEmpty(_card))
            {
                list.Add(new HttpRequestParam("card_id", _card));
            }

            // The invariant culture keeps the decimal point as a dot whatever the device locale,
            // so 12.5 is sent as "12.5" and never as "12,5".
            list.Add(new HttpRequestParam("sum", _sum.ToString(CultureInfo.InvariantCulture)));
            list.Add(new HttpRequestParam("currency", _currency));

            return list;
        }

        public override string ToString()
        {
            return string.Format("MethodUrl: {0}, Card: {1}, Currency: {2}, Sum: {3}", _methodUrl, _card, _currency,
                _sum);
        }
    }
}
