/*
 * Summary of one bonus keyed by sysname. Sum, Progress and Count are nullable, so any key missing
 * from the JSON stays null and prints as empty in ToString.
 */
using Newtonsoft.Json;

namespace Core.Server.Response.User
{
    public sealed class BaseBonusData
    {
        [JsonProperty(PropertyName = "sysname")]
        public string SysName { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "sum")]
        public double? Sum { get; set; }

        [JsonProperty(PropertyName = "progress")]
        public double? Progress { get; set; }

        [JsonProperty(PropertyName = "bonuses_count")]
        public int? Count { get; set; }

        public override string ToString()
        {
            return $"[BaseBonusData] Sysname: {SysName}, Title: {Title}, Sum: {Sum}, Progress: {Progress}, Count: {Count}";
        }
    }
}
