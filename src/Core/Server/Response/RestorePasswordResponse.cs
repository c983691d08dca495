/*
 * Holds the single password string read from the password key.
 */
using Newtonsoft.Json;

namespace Core.Server.Response
{
    public class RestorePasswordResponse
    {
        [JsonProperty(PropertyName = "password")]
        public string Password { get; set;  }

        public override string ToString()
        {
            return $"Password: {Password}";
        }
    }
}
