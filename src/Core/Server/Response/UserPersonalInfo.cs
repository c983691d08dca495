/*
 * Personal details of a user, read key by key from snake_case JSON into string properties. Every
 * field, birth date included, stays a string, so values pass through without date or number
 * parsing. Any missing key stays null.
 */
using Newtonsoft.Json;

namespace Core.Server.Response
{
    public sealed class UserPersonalInfo
    {
        [JsonProperty(PropertyName = "last_name")]
        public string LastName { get; set; }

        [JsonProperty(PropertyName = "first_name")]
        public string FirstName { get; set; }

        [JsonProperty(PropertyName = "middle_name")]
        public string MiddleName { get; set; }

        [JsonProperty(PropertyName = "sex")]
        public string Sex { get; set; }

        /// <summary>
        /// b_dt holds the birth date as raw text, and its format is not checked here.
        /// </summary>
        [JsonProperty(PropertyName = "b_dt")]
        public string BirthDate { get; set; }

        [JsonProperty(PropertyName = "country")]
        public string Country { get; set; }

        [JsonProperty(PropertyName = "city")]
        public string City { get; set; }

        [JsonProperty(PropertyName = "address")]
        public string Address { get; set; }

        [JsonProperty(PropertyName = "zip_code")]
        public string ZipCode { get; set; }

        [JsonProperty(PropertyName = "mobile")]
        public string Mobile { get; set; }

        [JsonProperty(PropertyName = "goodtime")]
        public string GoodTime { get; set; }

        public override string ToString()
        {
            // Prints City after Address rather than in declaration order. Null values render as
            // empty text.
            return $"LastName: {LastName}, FirstName: {FirstName}, MiddleName: {MiddleName}, Sex: {Sex}, BirthDate: {BirthDate}, Country: {Country}, Address: {Address}, City: {City}, ZipCode: {ZipCode}, Mobile: {Mobile}, GoodTime: {GoodTime}";
        }
    }
}
