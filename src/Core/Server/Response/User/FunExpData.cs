/*
 * Holds three long experience values mapped to curLvExp, exp and nexLvExp. The attributes fix
 * those keys exactly, including the nexLvExp spelling, so the C# property names can change without
 * touching the wire data.
 */
using Newtonsoft.Json;

namespace Core.Server.Response.User {
    public class FunExpData {
        //------------------------------------------------------
        //
        // Constructors
        //
        //------------------------------------------------------
        public FunExpData() { }
    
        //------------------------------------------------------
        //
        // Methods
        //
        //------------------------------------------------------
        public override string ToString() {
            return string.Format("CurLvExp: {0}, Exp: {1}, NexLvExp: {2}",
                                 CurLvExp, Exp, NexLvExp);
        }

        //------------------------------------------------------
        //
        // Properties
        //
        //------------------------------------------------------
        [JsonProperty(PropertyName = "curLvExp")]
        public long CurLvExp { get; set; }
        [JsonProperty(PropertyName = "exp")]
        public long Exp { get; set; }
        /// <summary>
        /// The property name NexLvExp mirrors its key, and ToString also prints the label as
        /// NexLvExp.
        /// </summary>
        [JsonProperty(PropertyName = "nexLvExp")]
        public long NexLvExp { get; set; }
    }
}
