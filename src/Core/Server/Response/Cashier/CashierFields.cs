/*
 * Groups the two cashier form fields: the sum field as a CashierMoneyField and the contact field
 * as a CashierNumberField. CashierSettingData reads this group from its fields key.
 */
using Newtonsoft.Json;

namespace Core.Server.Response.Cashier
{
    public sealed class CashierFields
    {
        public CashierFields()
        {
        }
        
        [JsonProperty(PropertyName = "sum")]
        public CashierMoneyField Sum { get; set; }

        [JsonProperty(PropertyName = "contact")]
        public CashierNumberField Contact { get; set; }

        public override string ToString()
        {
            return string.Format("Sum: {0}, Contact: {1}", Sum, Contact);
        }
    }
}
