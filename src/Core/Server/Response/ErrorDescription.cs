/*
 * Pairs an error's sysname, the code ErrorData searches by, with its message text; Newtonsoft.Json
 * reads both.
 */
using Newtonsoft.Json;

namespace Core.Server.Response
{
    public sealed class ErrorDescription
    {
        public ErrorDescription()
        {
        }
        
        [JsonProperty(PropertyName = "sysname")]
        public string SysName { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
        
        public override string ToString()
        {
            return string.Format("SysName: {0}, Message: {1}", SysName, Message);
        }
    }
}
