/*
 * Holds the login, email and fkey values that Newtonsoft.Json reads from an authorization
 * response, using the keys named in the JsonProperty attributes.
 */
using Newtonsoft.Json;

namespace Core.Server.Response
{
    /// <summary>
    /// Данные об пользователе, получаемые в процессе авторизации
    /// </summary>
    public sealed class AuthData
    {
        public AuthData()
        {
        }
            
        [JsonProperty(PropertyName = "login")]
        public string Login { get; set; }

        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }
            
        [JsonProperty(PropertyName = "fkey")]
        public string FKey { get; set; }

        public override string ToString()
        {
            // Formats all three values for logging; a null value prints as empty text.
            return string.Format("Login: {0}, Email: {1}, FKey: {2}", Login, Email, FKey);
        }
    }
}
