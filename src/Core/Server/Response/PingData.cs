/*
 * Reply to a ping: whether the pong flag came back true, and which version string was returned
 * alongside it.
 */
using Newtonsoft.Json;

namespace Core.Server.Response
{
    public sealed class PingData
    {
        [JsonProperty(PropertyName = "pong")]
        public bool Pong { get; set; }
        
        [JsonProperty(PropertyName = "version")]
        public string Version { get; set; }

        public override string ToString()
        {
            return $"Pong: {Pong}, Version: {Version}";
        }
    }
}
