/*
 * Extends BaseLevelData with the experience range, bet limits and bonus value for the current
 * level.
 */
using Newtonsoft.Json;

namespace Core.Server.Response.User
{
    public class CurrentLevelData : BaseLevelData
    {
        [JsonProperty(PropertyName = "max_exp")]
        public double MaxExp { get; set; }

        [JsonProperty(PropertyName = "min_exp")]
        public double MinExp { get; set; }

        [JsonProperty(PropertyName = "min_bet")]
        public double MinBet { get; set; }

        [JsonProperty(PropertyName = "max_bet")]
        public double MaxBet { get; set; }

        [JsonProperty(PropertyName = "bonus")]
        public double Bonus { get; set; }

        public override string ToString()
        {
            // Lists the base fields itself instead of calling base.ToString(), so a field added to
            // BaseLevelData must be added here too.
            return $"LevelNumber: {LevelNumber}, SysName: {SysName}, Name: {Name}, MaxExp: {MaxExp}, MinExp: {MinExp}, MinBet: {MinBet}, MaxBet: {MaxBet}, Bonus: {Bonus}";
        }
    }
}
