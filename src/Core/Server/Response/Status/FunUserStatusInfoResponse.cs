/*
 * Pairs the current status with the next one under the keys currentStatus and nextStatus.
 * CurrentStatus is typed as FunCurrentUserStatusInfo, so it also reads userPoints. NextStatus uses
 * the base type, so Newtonsoft by default ignores any userPoints inside that object.
 */
using Newtonsoft.Json;

namespace Core.Server.Response.Status {
    public class FunUserStatusInfoResponse {
	//------------------------------------------------------
	//
	// Constructors
	//
	//------------------------------------------------------
	public FunUserStatusInfoResponse() {}

	//------------------------------------------------------
	//
	// Methods
	//
	//------------------------------------------------------

	public override string ToString() {
            return string.Format("CurrentStatus: {0}, NextStatus: {1}",
				 CurrentStatus, NextStatus);
	}

	//------------------------------------------------------
	//
	// Properties
	//
	//------------------------------------------------------

	[JsonProperty(PropertyName = "currentStatus")]
	public FunCurrentUserStatusInfo CurrentStatus { get; set; }
	[JsonProperty(PropertyName = "nextStatus")]
	public FunUserStatusInfo NextStatus { get; set; }
    }
}
