/*
 * Holds a user's contact entries, with flags for which ones are confirmed and which contact type
 * is the default. The boolean keys default to false when missing from the JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Core.Server.Response.User
{
    public sealed class UserContact
    {
        [JsonProperty(PropertyName = "mobile")]
        public string Mobile { get; set;}

        [JsonProperty(PropertyName = "email")]
        public string Email { get; set;}

        [JsonProperty(PropertyName = "default_contact_type")]
        public string DefaultContact { get; set;}

        [JsonProperty(PropertyName = "email_is_confirmed")]
        public bool IsEmailConfirmed { get; set;}

        [JsonProperty(PropertyName = "mobile_is_confirmed")]
        public bool IsMobileConfirmed { get; set; }

        [JsonProperty(PropertyName = "is_mailru_email")]
        public bool IsMailRuEmail { get; set; }

        [JsonProperty(PropertyName = "all_mobiles")]
        public List<string> MobileList { get; set; }

        public override string ToString()
        {
            // MobileList is a List<string>, which has no ToString override, so it prints as the
            // type name rather than the numbers.
            return $"MobileList: {MobileList}, IsMailRuEmail: {IsMailRuEmail}, DefaultContact: {DefaultContact}, IsEmailConfirmed: {IsEmailConfirmed}, Email: {Email}, Mobile: {Mobile}, IsMobileConfirmed: {IsMobileConfirmed}";
        }

    }
}
