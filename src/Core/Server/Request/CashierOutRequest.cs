/*
 * Posts a cash-out order to /cashier/cashout.json. The payout method, amount, currency and
 * destination number are set through write-only properties and sent as four form parameters.
 * CashierOutVisaRequest adds to the list returned here, so each call must produce a new, mutable
 * list.
 */
using System.Collections.Generic;
using Core.Server.http;
using Core.Server.http.impl;

namespace Core.Server.Request
{
    public class CashierOutRequest : BaseRequest
    {
        private string _methodType;
        private string _number;
        /// <summary>
        /// Holds whole units only, since Sum is an int, unlike the double amounts used by the pay
        /// requests.
        /// </summary>
        private int _sum;
        private string _currency;

        public string Currency
        {
            set { _currency = value; }
        }

        public int Sum
        {
            set { _sum = value; }
        }

        public string Number
        {
            set { _number = value; }
        }

        public string MethodType
        {
            set { _methodType = value; }
        }

        public override RequestMethod GetRequestMethod()
        {
            return RequestMethod.Post;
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
            var list = new List<HttpRequestParam>
            {
                new HttpRequestParam("method", _methodType),
                new HttpRequestParam("sum", _sum),
                new HttpRequestParam("currency", _currency),
                new HttpRequestParam("requisites[number]", _number)
            };
            return list;
        }

        public override string ToString()
        {
            return string.Format("Currency: {0}, Sum: {1}, Number: {2}, MethodType: {3}", _currency, _sum, _number, _methodType);
        }
    }
}
