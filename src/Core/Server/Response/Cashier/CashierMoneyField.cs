/*
 * Extends CashierField for the sum field of a cashier form with the minimum and maximum sum, an
 * exchange value and the money currency, all read by Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace Core.Server.Response.Cashier
{
    public sealed class CashierMoneyField : CashierField
    {
        public CashierMoneyField()
        {
        }

        [JsonProperty(PropertyName = "min_sum")]
        public double MinSum { get; set; }

        [JsonProperty(PropertyName = "max_sum")]
        public double MaxSum { get; set; }

        [JsonProperty(PropertyName = "money_exchange")]
        public double MoneyExchange { get; set; }

        [JsonProperty(PropertyName = "money_currency")]
        public string MoneyCurency { get; set; }

        public override string ToString()
        {
            // Starts with base.ToString(), so the name, value and mandatory flag appear before the
            // money limits.
            return string.Format("{0}, MinSum: {1}, MoneyExchange: {2}, MoneyCurency: {3}, MaxSum: {4}", base.ToString(), MinSum, MoneyExchange, MoneyCurency, MaxSum);
        }
    }
}
