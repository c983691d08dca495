/*
 * Flat level record holding name, system name, points and their ceiling, bet limit, bonus, level
 * number and experience. Unlike LevelData, it keeps these values on one object instead of nesting
 * current and next levels. Its numeric fields default to zero when their keys are absent.
 */
using Newtonsoft.Json;

namespace Core.Server.Response.User
{
    public sealed class UserLevel
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "sysname")]
        public string SysName { get; set; }

        [JsonProperty(PropertyName = "points")]
        public double Points { get; set; }

        [JsonProperty(PropertyName = "max_points")]
        public double MaxPoints { get; set; }

        [JsonProperty(PropertyName = "max_bet")]
        public double MaxBet { get; set; }

        [JsonProperty(PropertyName = "bonus")]
        public double Bonus { get; set; }

        [JsonProperty(PropertyName = "level_number")]
        public int LevelNumber { get; set; }

        [JsonProperty(PropertyName = "exp")]
        public double Exp { get; set; }

        public override string ToString()
        {
            return $"Name: {Name}, SysName: {SysName}, Points: {Points}, MaxPoints: {MaxPoints}, MaxBet: {MaxBet}, Bonus: {Bonus}, LevelNumber: {LevelNumber}, Exp: {Exp}";
        }
    }
}
