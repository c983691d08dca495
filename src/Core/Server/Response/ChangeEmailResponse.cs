/*
 * Carries the email address returned after an email change, read from the email key by
 * Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace Core.Server.Response
{
    /// <summary>
    /// Сообщение об изменении адреса электронной почты
    /// </summary>
    public class ChangeEmailResponse
    {
        public ChangeEmailResponse() {}
        
        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        public override string ToString()
        {
            return string.Format("Email: {0}", Email);
        }
    }
}
