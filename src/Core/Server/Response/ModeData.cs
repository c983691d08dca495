/*
 * Pairs an account mode name with its balance, read from the mode and balance keys by
 * Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace Core.Server.Response
{
    public sealed class ModeData
    {
        public ModeData()
        {
        }

        [JsonProperty(PropertyName = "mode")]
        public string Mode { get; set; }

        [JsonProperty(PropertyName = "balance")]
        public double Balance { get; set; }

        public override string ToString()
        {
            return string.Format("Mode: {0}, Balance: {1}", Mode, Balance);
        }
    }
}
