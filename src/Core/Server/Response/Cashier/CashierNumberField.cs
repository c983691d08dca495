/*
 * Extends CashierField for the contact field with number_prefix, a map from string keys to string
 * values that stays null when the JSON omits it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Core.Server.Response.Cashier
{
    public sealed class CashierNumberField : CashierField
    {
        public CashierNumberField()
        {
        }

        [JsonProperty(PropertyName = "number_prefix")]
        public IDictionary<string, string> NumberPrefix { get; set; }

        public override string ToString()
        {
            return string.Format("{0}, NumberPrefix: {1}", base.ToString(), NumberPrefix);
        }
    }
}
