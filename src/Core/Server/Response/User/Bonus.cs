/*
 * Describes one bonus, with mostly nullable fields so absent keys stay null. It can nest another
 * Bonus under current_bonus. ToString prints that nested bonus through its own ToString, recursing
 * until a CurrentBonus is null.
 */
using Newtonsoft.Json;

namespace Core.Server.Response.User
{
    public sealed class Bonus
    {
        [JsonProperty(PropertyName = "current_bonus")]
        public Bonus CurrentBonus;

        [JsonProperty(PropertyName = "count")]
        public int? Count { get; set; }

        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }        

        [JsonProperty(PropertyName = "sysname")]
        public string SysName { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "link")]
        public string Link { get; set; }

        [JsonProperty(PropertyName = "sum")]
        public double? Sum { get; set; }

        /// <summary>
        /// Deposit limits are kept as strings, so no numeric parsing happens on deserialization.
        /// </summary>
        [JsonProperty(PropertyName = "min_dep_sum")]
        public string MinDepSum { get; set; }

        [JsonProperty(PropertyName = "max_dep_sum")]
        public string MaxDepSum { get; set; }

        [JsonProperty(PropertyName = "dt")]
        public long? Date { get; set; }

        [JsonProperty(PropertyName = "progress")]
        public double? Progress { get; set; }

        [JsonProperty(PropertyName = "left_seconds")]
        public int? LeftSeconds { get; set; }

        public override string ToString()
        {
            return $"Count: {Count}, Id: {Id}, SysName: {SysName}, Name: {Name}, Link: {Link}, Sum: {Sum}, MinDepSum: {MinDepSum}, MaxDepSum: {MaxDepSum}, Progress: {Progress}, Date: {Date}, LeftSeconds: {LeftSeconds}, CurrentBonus: {CurrentBonus}";
        }
    }
}
