/*
 * Combines experience, progress and points with two levels: the current level in full detail, and
 * the next level as a BaseLevelData that carries only number, system name and name. ToString
 * relies on both level types' overrides, and a null level prints as empty.
 */
using Newtonsoft.Json;

namespace Core.Server.Response.User
{
    public class LevelData
    {
        [JsonProperty(PropertyName = "exp")]
        public double Exp { get; set; }

        [JsonProperty(PropertyName = "progress")]
        public double Progress { get; set; }

        [JsonProperty(PropertyName = "points")]
        public double Points { get; set; }

        [JsonProperty(PropertyName = "current_level")]
        public CurrentLevelData CurrentLevel { get; set; }

        [JsonProperty(PropertyName = "next_level")]
        public BaseLevelData NextLevel { get; set; }

        public override string ToString()
        {
            return $"Exp: {Exp}, Progress: {Progress}, Points: {Points}, CurrentLevel: {CurrentLevel}, NextLevel: {NextLevel}";
        }
    }
}
