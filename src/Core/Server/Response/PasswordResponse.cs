/*
 * Carries a password and the value of the fkey key, stored as LoginKey. It keeps the default
 * ToString.
 */
using Newtonsoft.Json;

namespace Core.Server.Response
{
    public sealed class PasswordResponse
    {
        [JsonProperty(PropertyName = "password")]
        public string Password { get; set; }

        [JsonProperty(PropertyName = "fkey")]
        public string LoginKey { get; set; }
    }
}
