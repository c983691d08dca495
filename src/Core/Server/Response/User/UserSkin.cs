/*
 * Holds the skin name. Origin is true only when Skin equals "origin" ignoring case, so "ORIGIN"
 * gives true and a null Skin gives false.
 */
using Newtonsoft.Json;
using System;

namespace Core.Server.Response.User
{
    public sealed class UserSkin
    {
        private const string Original = "origin";
        
        [JsonProperty(PropertyName = "skin")]
        public string Skin { get; set; }
        
        public bool Origin => String.Equals(Skin, Original, StringComparison.OrdinalIgnoreCase);
        
        public override string ToString()
        {
            return $"UserSkin: {Skin}";
        }
    }
}
