/*
 * Models the reply to a cashier payment request: a status string, the link read from the goto key
 * and the transaction id as a long.
 */
using Newtonsoft.Json;

namespace Core.Server.Response.Cashier
{
    public class CashierPayResponse
    {
        public CashierPayResponse()
        {
        }
        
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }
        
        [JsonProperty(PropertyName = "goto")]
        public string Link { get; set; }

        /// <summary>
        /// Not nullable: a missing trans_id leaves 0, and a JSON null fails deserialization.
        /// </summary>
        [JsonProperty(PropertyName = "trans_id")]
        public long TransactionId { get; set; }

        public override string ToString()
        {
            return string.Format("Status: {0}, Link: {1}, TransactionId: {2}", Status, Link, TransactionId);
        }
    }
}
