/*
 * Posts a transaction id chosen at construction to /user/transactionid.json, sending it as the
 * single parameter transaction_id.
 */
using System.Collections.Generic;
using Core.Server.http;
using Core.Server.http.impl;

namespace Core.Server.Request
{
    public class ChangeTransactionIdRequest : BaseRequest
    {
        private string _transactionId;

        public ChangeTransactionIdRequest(string transactionId)
        {
            // The id can't be changed later because there is no setter, so another value needs a
            // new request.
            _transactionId = transactionId;
        }

        public override RequestMethod GetRequestMethod()
        {
            return RequestMethod.Post;
        }

        public override string GetRequestPath()
        {
            return "/user/transactionid.json";
        }

        protected override string GetRequiredFields()
        {
            return null;
        }

        protected override List<HttpRequestParam> CreateRequestParams()
        {
            var list = new List<HttpRequestParam>
            {
                new HttpRequestParam("transaction_id", _transactionId)
            };
            return list;
        }

        public override string ToString()
        {
            return string.Format("Transaction id: {0}", _transactionId);
        }
    }
}
