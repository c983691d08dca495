/*
 * Reads a single balance value from the balance key as a double.
 */
using Newtonsoft.Json;

namespace Core.Server.Response
{
    public class MoneyData
    {
        [JsonProperty(PropertyName = "balance")]
        public double Balance { get; set;}

        public override string ToString()
        {
            return $"Balance: {Balance}";
        }
    }
}
