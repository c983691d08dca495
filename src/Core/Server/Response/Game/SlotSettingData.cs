/*
 * Holds slot game settings read by Newtonsoft.Json: the bet4life value and the minimum and maximum
 * bet. SlotStateResponse carries it as its settings.
 */
using Newtonsoft.Json;

namespace Core.Server.Response.Game
{
    /// <summary>
    /// Слот-игры настройки
    /// </summary>
    public sealed class SlotSettingData
    {
        public SlotSettingData()
        {
        }
        
        [JsonProperty(PropertyName = "bet4life")]
        public double Bet4life { get; set; }
        
        [JsonProperty(PropertyName = "min_bet")]
        public double MinBet { get; set; }
        
        /// <summary>
        /// No check keeps MinBet at or below MaxBet, and missing keys leave 0.
        /// </summary>
        [JsonProperty(PropertyName = "max_bet")]
        public double MaxBet { get; set; }

        public override string ToString()
        {
            return string.Format("[SlotSettingData] Bet4life: {0}, MinBet: {1}, MaxBet: {2}", Bet4life, MinBet, MaxBet);
        }
    }
}
