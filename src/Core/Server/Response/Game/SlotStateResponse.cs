/*
 * Extends GameBaseResponse with the slot settings read from the settings key.
 */
using Newtonsoft.Json;

namespace Core.Server.Response.Game
{
    public class SlotStateResponse : GameBaseResponse
    {
        public SlotStateResponse() {}

        [JsonProperty(PropertyName = "settings")]
        public SlotSettingData Settings { get; set; }
    }
}
