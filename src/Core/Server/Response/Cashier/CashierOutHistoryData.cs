/*
 * Holds one page of the cashout history: the page count and the params list of
 * CashierOutHistoryItem entries. The page count is read as a short here, while
 * CashierFullHistoryData uses an int.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Core.Server.Response.Cashier
{
    public sealed class CashierOutHistoryData
    {
        public CashierOutHistoryData()
        {
        }

        [JsonProperty(PropertyName = "pages")]
        public short PagesCount { get; set; }

        [JsonProperty(PropertyName = "params")]
        public List<CashierOutHistoryItem> HistoryItems { get; set; }

        public override string ToString()
        {
            return string.Format("PagesCount: {0}, HistoryItems: {1}", PagesCount, HistoryItems);
        }
    }
}
