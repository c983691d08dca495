/*
 * Splits bonuses into an obtained list and an available list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Core.Server.Response.User
{
    public sealed class BonusData
    {
        [JsonProperty(PropertyName = "obtained")]
        public List<Bonus> ObtainedBonuses { get; set; }

        [JsonProperty(PropertyName = "available")]
        public List<Bonus> AvailableBonuses { get; set; }

        public override string ToString()
        {
            // List<T> does not override ToString, so these two values print as the list type name
            // rather than the bonuses inside.
            return $"ObtainedBonuses: {ObtainedBonuses}, AvailableBonuses: {AvailableBonuses}";
        }
    }
}
