/*
 * Reads the subject key, a JSON array of strings, into the Subjects list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Core.Server.Response
{
    public class SupportSettingsResponse
    {
        [JsonProperty(PropertyName = "subject")]
        public List<string> Subjects { get; set; }
    }
}
