/*
 * Wraps an Account under the account key. Its ToString relies on Account's override for the
 * details.
 */
using Newtonsoft.Json;

namespace Core.Server.Response.User
{
    public sealed class BalanceData
    {
        [JsonProperty(PropertyName = "account")]
        public Account Account { get; set; }

        public override string ToString() {
            return $"Account: {Account}";
        }
    }
}
