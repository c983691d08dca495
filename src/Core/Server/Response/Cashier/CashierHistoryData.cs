/*
 * Maps one page of history from JSON, with the page count under "pages" and the items under
 * "params".
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Core.Server.Response.Cashier
{
    public sealed class CashierHistoryData
    {
        public CashierHistoryData()
        {
        }

        /// <summary>
        /// A short, so page counts above 32767 do not fit.
        /// </summary>
        [JsonProperty(PropertyName = "pages")]
        public short PagesCount { get; set; }

        [JsonProperty(PropertyName = "params")]
        public List<CashierHistoryItem> HistoryItems { get; set; }

        public override string ToString()
        {
            // The list prints as its type name, not its items.
            return string.Format("PagesCount: {0}, HistoryItems: {1}", PagesCount, HistoryItems);
        }
    }
}
