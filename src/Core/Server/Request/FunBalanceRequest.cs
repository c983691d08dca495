/*
 * Posts an amount to /user/account/fun.json with a transaction id made once per request and a
 * signature computed from that id, the user's id and a fixed key.
 */
using System;
using System.Collections.Generic;
using Core.Server.http;
using Core.Server.http.impl;

namespace Core.Server.Request
{
    public sealed class FunBalanceRequest : BaseRequest
    {
        private int _amount;
        private string _transactionId;

        public FunBalanceRequest(int amount)
        {
            Amount = amount;
            // The seed joins the current millisecond (0 to 999) and a random six-digit number; for
            // example, 42 and 123456 give "42123456", which is then MD5-hashed.
            string transactionIdTime = string.Format("{0}{1}", DateTime.UtcNow.Millisecond,
                new Random().Next(100000, 999999));
            _transactionId = StringUtil.md5(transactionIdTime);
        }

        public int Amount
        {
            set { _amount = value; }
        }

        /// <summary>
        /// Recomputed on every read from SessionData, so ToString and CreateRequestParams each hash
        /// the current user id again.
        /// </summary>
        private string Signature
        {
            get
            {
                string signatureTime = string.Format("{0}{1}{2}", _transactionId, SessionData.Instance.UserData.Id, "YOUR_FUN_BALANCE_KEY");
                return StringUtil.md5(signatureTime);
            }
        }

        public override RequestMethod GetRequestMethod()
        {
            return RequestMethod.Post;
        }

        public override string GetRequestPath()
        {
            return "/user/account/fun.json";
        }

        protected override string GetRequiredFields()
        {
            return null;
        }

        protected override List<HttpRequestParam> CreateRequestParams()
        {
            return new List<HttpRequestParam>()
            {
                new HttpRequestParam("amount", _amount),
                new HttpRequestParam("signature", Signature),
                new HttpRequestParam("transaction_id", _transactionId)
            };
        }

        public override string ToString()
        {
            return string.Format("[FunBalanceRequest] Amount: {0}, Signature: {1}", _amount, Signature);
        }
    }
}
