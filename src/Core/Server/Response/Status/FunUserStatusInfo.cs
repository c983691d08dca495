/*
 * Holds a status number and an int point count, mapped by attribute to the JSON keys number and
 * points, so renaming the C# properties leaves the wire format unchanged. FunCurrentUserStatusInfo
 * derives from it.
 */
using Newtonsoft.Json;

namespace Core.Server.Response.Status {
    public class FunUserStatusInfo {
	//------------------------------------------------------
	//
	// Constructors
	//
	//------------------------------------------------------
	public FunUserStatusInfo() {}

	//------------------------------------------------------
	//
	// Methods
	//
	//------------------------------------------------------
	public override string ToString() {
            return string.Format("Number: {0}, Points: {1}", Number, Points);
	}

	//------------------------------------------------------
	//
	// Properties
	//
	//------------------------------------------------------
	[JsonProperty(PropertyName = "number")]
	public int Number { get; set; }
	[JsonProperty(PropertyName = "points")]
	public int Points { get; set; }
    }
}
