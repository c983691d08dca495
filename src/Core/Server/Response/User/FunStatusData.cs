/*
 * Holds an int status and a double point count under the keys status and points. Points is a
 * double here, whereas FunUserStatusInfo.Points is an int, so a value with a fraction survives
 * only in this type.
 */
using Newtonsoft.Json;

namespace Core.Server.Response.User {
    public class FunStatusData {
        //------------------------------------------------------
        //
        // Constructors
        //
        //------------------------------------------------------
	public FunStatusData() {}

	//------------------------------------------------------
	//
	// Methods
	//
	//------------------------------------------------------

	public override string ToString() {
            return string.Format("Status: {0}, Points: {1}",
				 Status, Points);
	}

	//------------------------------------------------------
	//
	// Properties
	//
	//------------------------------------------------------

	[JsonProperty(PropertyName = "status")]
	public int Status { get; set; }
	[JsonProperty(PropertyName = "points")]
	public double Points { get; set; }
    }
}
