/*
 * Generic envelope that puts any payload type under the data key, beside the Ttl, State and Error
 * fields inherited from BaseJsonResponse.
 */
using Newtonsoft.Json;

namespace Core.Server.Response
{
    public class JsonDataResponse<T>: BaseJsonResponse
    {
        [JsonProperty(PropertyName = "data")]
        public T Data { get; set; }
        
        public override string ToString()
        {
            return $"Data: {Data}, Ttl: {Ttl}, State: {State}, Error: {Error} ";
        }
    }
}
