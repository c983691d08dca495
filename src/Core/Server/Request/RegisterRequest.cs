/*
 * Registers a new account by posting to /v2/user.json. Password, udid, referral and transaction id
 * come from the setters. Login and contact go out empty, with contact type email and currency
 * detection switched on. The optional Tr value must be a JSON object, and its properties are
 * expanded into bracketed tr[...] parameters.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Core.Server.http;
using Core.Server.http.impl;

namespace Core.Server.Request
{
    public sealed class RegisterRequest : BaseRequest
    {
        private string _email;
        private string _password;
        private string _udid;
        private string _referral;

        private string _tr;
        private string _transactionId;

        public string Email
        {
            set { _email = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        public string Udid
        {
            set { _udid = value; }
        }

        public string Referral
        {
            set { _referral = value; }
        }

        public string Tr
        {
            set { _tr = value; }
        }

        public string TransactionId
        {
            set { _transactionId = value; }
        }

        public override RequestMethod GetRequestMethod()
        {
            return RequestMethod.Post;
        }

        public override string GetRequestPath()
        {
            return "/v2/user.json";
        }

        protected override string GetRequiredFields()
        {
            // Asks the base request to require the account currency in the response.
            return "accountCurrency";
        }

        protected override List<HttpRequestParam> CreateRequestParams()
        {
            var list = new List<HttpRequestParam>
            {
                new HttpRequestParam("login", string.Empty),
                new HttpRequestParam("password", _password),
                new HttpRequestParam("contact", string.Empty),
                new HttpRequestParam("contact_type", "email"),
                new HttpRequestParam("udid", _udid),
                new HttpRequestParam("r", _referral),
                new HttpRequestParam("detect_currency", "1"),
                new HttpRequestParam("transaction_id", _transactionId)
            };

            // A null or empty Tr still sends one empty tr[] entry, so the tr group is always
            // present.
            if (!string.IsNullOrEmpty(_tr))
            {
                // JObject.Parse throws if Tr isn't a JSON object, so that exception surfaces when
                // the parameters are built.
                JObject jobj = JObject.Parse(_tr);
                foreach (var pair in jobj)
                {
                    // Each top-level property becomes one parameter: {"src":"ad","id":7} yields
                    // tr[src]=ad and tr[id]=7.
                    list.Add(new HttpRequestParam(string.Format("tr[{0}]", pair.Key), pair.Value.ToString()));
                }
            }
            else
            {
                list.Add(new HttpRequestParam("tr[]", string.Empty));
            }
            return list;
        }

        public override string ToString()
        {
            return string.Format("Tr: {0}, Referal: {1}, TransactionId: {2}, Udid: {3}, Password: {4}, Email: {5}", _tr, _referral, _transactionId, _udid, _password, _email);
        }
    }
}
