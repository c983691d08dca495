/*
 * Base model for one cashier form field, holding its name, its value and whether it is mandatory.
 * CashierMoneyField and CashierNumberField extend it with extra keys.
 */
using Newtonsoft.Json;

namespace Core.Server.Response.Cashier
{
    public class CashierField
    {
        public CashierField()
        {
        }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "value")]
        public string Value { get; set; }

        [JsonProperty(PropertyName = "mandatory")]
        public bool IsMandatory { get; set; }

        public override string ToString()
        {
            // The subclasses put this text at the start of their own ToString output.
            return string.Format("Name: {0}, Value: {1}, IsMandatory: {2}", Name, Value, IsMandatory);
        }
    }
}
