/*
 * Cancels a cash-out by id with an HTTP DELETE whose path carries that id.
 */
using Core.Server.http;
using Core.Server.http.impl;

namespace Core.Server.Request
{
    public sealed class DeleteOutCashierRequest : EmptyRequest
    {
        private readonly string _id;
        
        public DeleteOutCashierRequest(string id)
        {
            _id = id;
        }

        public override RequestMethod GetRequestMethod()
        {
            return RequestMethod.Delete;
        }

        public override string GetRequestPath()
        {
            // For id "17" the path is /cashier/cashout/17.json.
            return string.Format("/cashier/cashout/{0}.json", _id);
        }
    }
}
