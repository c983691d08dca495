/*
 * Profile part of the user data: login, site and site group, display name, avatar, registration
 * time as a long, a segment number and a nested UserContact. RegDate and Segment are non-nullable,
 * so missing keys leave them at 0. ToString prints the nested contact through its own override.
 */
using Newtonsoft.Json;

namespace Core.Server.Response.User
{
    public sealed class UserProfile
    {
        [JsonProperty(PropertyName = "login")]
        public string Login { get; set; }

        [JsonProperty(PropertyName = "site")]
        public string Site { get; set; }

        [JsonProperty(PropertyName = "sitegroup")]
        public string SiteGroup { get; set; }

        [JsonProperty(PropertyName = "fakename")]
        public string FakeName { get; set; }

        [JsonProperty(PropertyName = "avatar")]
        public string Avatar { get; set; }

        [JsonProperty(PropertyName = "reg_dt")]
        public long RegDate { get; set; }

        [JsonProperty(PropertyName = "segment")]
        public int Segment { get; set; }

        [JsonProperty(PropertyName = "contact")]
        public UserContact UserContact { get; set; }

        public override string ToString()
        {
            return $"UserContact: {UserContact}, Segment: {Segment}, Avatar: {Avatar}, RegDate: {RegDate}, FakeName: {FakeName}, SiteGroup: {SiteGroup}, Site: {Site}, Login: {Login}";
        }
    }
}
