/*
 * Abstract base for game replies that holds the balance, the current bonus, the level and the
 * bonus_up value; the game response classes inherit these.
 */
using Core.Server.Response.User;
using Newtonsoft.Json;

namespace Core.Server.Response.Game
{
    public abstract class GameBaseResponse
    {
        protected GameBaseResponse() {}

        [JsonProperty(PropertyName = "balance")]
        public double Balance { get; set; }

        [JsonProperty(PropertyName = "bonus")]
        public BaseBonusData Bonus { get; set; }

        [JsonProperty(PropertyName = "level")]
        public LevelData Level { get; set; }
        
        /// <summary>
        /// Uses the same BaseBonusData type as Bonus but reads the bonus_up key.
        /// </summary>
        [JsonProperty(PropertyName = "bonus_up")]
        public BaseBonusData ReceivedBonus { get; set; }
    }
}
