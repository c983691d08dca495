/*
 * Aggregates the user's id, profile, account, level and bonus into one payload. Because Account is
 * reused, its computed Balance here also depends on session and popup state. ToString delegates to
 * each nested type.
 */
using Newtonsoft.Json;

namespace Core.Server.Response.User
{
    public sealed class UserInfoData
    {
        [JsonProperty(PropertyName = "id")]
        public long Id { get; set; }
        
        [JsonProperty(PropertyName = "profile")]
        public UserProfile Profile { get; set; }
        
        [JsonProperty(PropertyName = "account")]
        public Account Account { get; set; }

        [JsonProperty(PropertyName = "level")]
        public UserLevel Level { get; set; }

        [JsonProperty(PropertyName = "bonus")]
        public Bonus Bonus { get; set; }

        public override string ToString()
        {
            return $"Id: {Id}, Profile: {Profile}, Level: {Level}, Account: {Account}, Bonus: {Bonus}";
        }
    }
}
