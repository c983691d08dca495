/*
 * Pairs a short flag with personal details read from the data key. ToString labels both and defers
 * to UserPersonalInfo's override.
 */
using Newtonsoft.Json;

namespace Core.Server.Response
{
    public sealed class UserData
    {
        [JsonProperty(PropertyName = "flag")]
        public short Flag { get; set;}
        
        [JsonProperty(PropertyName = "data")]
        public UserPersonalInfo PersonalInfo { get; set;}

        public override string ToString()
        {
            return $"Flag: {Flag}, PesonalInfo: {PersonalInfo}";
        }
    }
}
