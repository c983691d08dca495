/*
 * Carries one string read from the JSON key uuid, which the attribute pins. ToString prints an
 * unset (null) value as empty text after "Uuid: ".
 */
using Newtonsoft.Json;

namespace Core.Server.Response {
    public class UUIDResponse {
	//------------------------------------------------------
	//
	// Constructors
	//
	//------------------------------------------------------
	public UUIDResponse() {}

	//------------------------------------------------------
	//
	// Methods
	//
	//------------------------------------------------------

	public override string ToString() {
            return string.Format("Uuid: {0}",
				 Uuid);
	}
	//------------------------------------------------------
	//
	// Properties
	//
	//------------------------------------------------------

	[JsonProperty(PropertyName = "uuid")]
	public string Uuid { get; set; }
    }
}
