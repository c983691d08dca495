/*
 * Base shape of a level: its number, system name and display name. CurrentLevelData extends it,
 * and LevelData uses it unchanged for the next level.
 */
using Newtonsoft.Json;

namespace Core.Server.Response.User
{
    public class BaseLevelData
    {
        [JsonProperty(PropertyName = "level")]
        public int LevelNumber { get; set; }

        [JsonProperty(PropertyName = "sysname")]
        public string SysName { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        public override string ToString()
        {
            return $"LevelNumber: {LevelNumber}, SysName: {SysName}, Name: {Name}";
        }
    }
}
