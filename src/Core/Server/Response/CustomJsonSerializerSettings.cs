/*
 * Serializer settings that skip null-valued members when serializing and ignore null JSON values
 * when deserializing.
 */
using Newtonsoft.Json;

namespace Core.Server.Response
{
    public class CustomJsonSerializerSettings : JsonSerializerSettings
    {
        public CustomJsonSerializerSettings()
        {
            NullValueHandling = NullValueHandling.Ignore;
        }
    }
}
