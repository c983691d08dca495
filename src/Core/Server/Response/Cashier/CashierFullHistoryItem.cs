/*
 * Models one entry of the full cashier history: amount, currency, rate, bonus, timestamp and
 * payment method names. A nested TransactionData object carries the transaction's id, requisites,
 * status and processing time. Neither class overrides ToString.
 */
using Newtonsoft.Json;

namespace Core.Server.Response.Cashier
{
    public class TransactionData
    {
        public TransactionData()
        {
        }
        
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "requisites")]
        public string Requisites { get; set; }

        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        /// <summary>
        /// Nullable, so a JSON null in proc_dt deserializes to null; a plain long would not accept
        /// a JSON null.
        /// </summary>
        [JsonProperty(PropertyName = "proc_dt")]
        public long? ProcDate { get; set; }
    }

    public class CashierFullHistoryItem
    {
        public CashierFullHistoryItem()
        {
        }

        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "sysname")]
        public string SysName { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Sum, Rate and Bonus are plain doubles, so a missing key leaves 0.
        /// </summary>
        [JsonProperty(PropertyName = "sum")]
        public double Sum { get; set; }

        [JsonProperty(PropertyName = "currency")]
        public string Currency { get; set; }

        [JsonProperty(PropertyName = "rate")]
        public double Rate { get; set; }

        [JsonProperty(PropertyName = "bonus")]
        public double Bonus { get; set; }

        [JsonProperty(PropertyName = "dt")]
        public long Date { get; set; }

        [JsonProperty(PropertyName = "method_sysname")]
        public string MethodSysName { get; set; }

        [JsonProperty(PropertyName = "method_name")]
        public string MethodName { get; set; }

        /// <summary>
        /// Stays null when the entry has no transaction_data object.
        /// </summary>
        [JsonProperty(PropertyName = "transaction_data")]
        public TransactionData TransactionData { get; set; }
    }
}
