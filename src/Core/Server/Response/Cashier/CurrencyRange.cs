/*
 * Holds a currency code with the minimum and maximum amounts. CashierSettingData uses it for its
 * deposit and cashout limits.
 */
using Newtonsoft.Json;

namespace Core.Server.Response.Cashier
{
    public sealed class CurrencyRange
    {
        public CurrencyRange()
        {
        }
        
        [JsonProperty(PropertyName = "currency")]
        public string Currency { get; set; }
        
        [JsonProperty(PropertyName = "min")]
        public double Min { get; set; }
        
        /// <summary>
        /// The class does not check that Min is at most Max; missing keys leave 0.
        /// </summary>
        [JsonProperty(PropertyName = "max")]
        public double Max { get; set; }

        public override string ToString()
        {
            return string.Format("Currency: {0}, Min: {1}, Max: {2}", Currency, Min, Max);
        }
    }
}
