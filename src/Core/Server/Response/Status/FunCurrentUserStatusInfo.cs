/*
 * Extends FunUserStatusInfo with a double UserPoints read from the userPoints key. Its ToString
 * override repeats the base's Number and Points itself instead of calling base.ToString(). Points
 * stays the base's int while UserPoints is a double.
 */
using Newtonsoft.Json;

namespace Core.Server.Response.Status {
    public class FunCurrentUserStatusInfo : FunUserStatusInfo {
        //------------------------------------------------------
        //
        // Constructors
        //
        //------------------------------------------------------
        public FunCurrentUserStatusInfo() { }

        //------------------------------------------------------
        //
        // Methods
        //
        //------------------------------------------------------
        public override string ToString() {
            return string.Format("Number: {0}, Points: {1}, UserPoints: {2}",
                                 Number, Points, UserPoints);
        }

	//------------------------------------------------------
	//
	// Properties
	//
	//------------------------------------------------------
        [JsonProperty(PropertyName = "userPoints")]
        public double UserPoints { get; set; }
    }
}
