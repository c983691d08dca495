/*
 * Holds one page of the full cashier history: the total page count and the entries under the
 * params key, each read as a CashierFullHistoryItem. ToString formats the list object itself, not
 * its entries.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Core.Server.Response.Cashier
{
    public sealed class CashierFullHistoryData
    {
        public CashierFullHistoryData()
        {
        }

        [JsonProperty(PropertyName = "pages")]
        public int PagesCount { get; set; }

        [JsonProperty(PropertyName = "params")]
        public List<CashierFullHistoryItem> HistoryItems { get; set; }

        public override string ToString()
        {
            return string.Format("PagesCount: {0}, HistoryItems: {1}", PagesCount, HistoryItems);
        }
    }
}
