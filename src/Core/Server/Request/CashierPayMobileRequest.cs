/*
 * Posts a mobile payment to a caller-supplied path, sending the phone contact, the amount, whether
 * to keep the number, and the currency. As with the card payment request, the path is fixed in the
 * constructor. The other values are write-only and are read only when the parameter list is built.
 */
using System.Collections.Generic;
using Core.Server.http;
using Core.Server.http.impl;

namespace Core.Server.Request
{
    public sealed class CashierPayMobileRequest : BaseRequest
    {
        private readonly string _methodUrl;

        private string _number;
        private double _sum;
        private bool _saveNumber;
        private string _currency;

        /// <param name="methodUrl">
        /// Sample: "/cashier/pay/mobile.json"
        /// 
        /// url для отправки запроса;
        /// см. в запросе /cashier
        /// </param>
        public CashierPayMobileRequest(string methodUrl)
        {
            _methodUrl = methodUrl;
        }

        public string Number
        {
            set { _number = value; }
        }

        public double Sum
        {
            set { _sum = value; }
        }

        public bool SaveNumber
        {
            set { _saveNumber = value; }
        }

        public string Currency
        {
            set { _currency = value; }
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

        /// <summary>
        /// Unlike the card payment, which uses an invariant ToString, this request formats the
        /// amount through StringUtil.FormatBigMoney. bool.ToString() yields "True" or "False" with
        /// a capital letter, and that exact text is what the server receives for save.
        /// </summary>
        protected override List<HttpRequestParam> CreateRequestParams()
        {
            var list = new List<HttpRequestParam>
            {
                new HttpRequestParam("contact", _number),
                new HttpRequestParam("sum", StringUtil.FormatBigMoney(_sum)),
                new HttpRequestParam("save", _saveNumber.ToString()),
                new HttpRequestParam("currency", _currency)
            };
            return list;
        }

        public override string ToString()
        {
            return string.Format("Currency: {0}, SaveNumber: {1}, Sum: {2}, Number: {3}, MethodUrl: {4}", _currency, _saveNumber, _sum, _number, _methodUrl);
        }
    }
}
