/*
 * Models one cashout history entry with its id, creation time, sum, requisites, currency, status
 * and an optional processing time.
 */
using Newtonsoft.Json;

namespace Core.Server.Response.Cashier
{
    public sealed class CashierOutHistoryItem
    {
        public CashierOutHistoryItem()
        {
        }

        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "dt")]
        public long Date { get; set; }

        [JsonProperty(PropertyName = "sum")]
        public double Sum { get; set; }

        [JsonProperty(PropertyName = "requisites")]
        public string Requisites { get; set; }

        [JsonProperty(PropertyName = "currency")]
        public string Currency { get; set; }

        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        /// <summary>
        /// Nullable, so a null or absent proc_dt stays null instead of becoming 0.
        /// </summary>
        [JsonProperty(PropertyName = "proc_dt")]
        public long? ProcDate { get; set; }

        public override string ToString()
        {
            // A missing ProcDate prints as 0; for example, an entry with no proc_dt shows
            // "ProcDate: 0".
            return string.Format("ProcDate: {0}, Status: {1}, Currency: {2}, Requisites: {3}, Sum: {4}, Date: {5}, Id: {6}",
                ProcDate.HasValue ? ProcDate.Value : 0L, Status, Currency, Requisites, Sum, Date, Id);
        }
    }
}
