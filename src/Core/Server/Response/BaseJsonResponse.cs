/*
 * Models the common envelope fields ttl, state and error that Newtonsoft.Json fills from a JSON
 * response.
 */
using Newtonsoft.Json;

namespace Core.Server.Response
{
    public class BaseJsonResponse
    {
        public BaseJsonResponse()
        {
        }

        [JsonProperty(PropertyName = "ttl")]
        public short Ttl { get; set; }

        [JsonProperty(PropertyName = "state")]
        public short State { get; set; }

        /// <summary>
        /// Stays null when the JSON has no error object; ToString then prints an empty Error.
        /// </summary>
        [JsonProperty(PropertyName = "error")]
        public ErrorData Error { get; set; }

        public override string ToString()
        {
            return string.Format("Ttl: {0}, State: {1}, Error: {2}", Ttl, State, Error);
        }
    }
}
