/*
 * Wraps the JSON "error" object in a FunErrorEntity. Newtonsoft matches it by the explicit
 * property name.
 */
using Newtonsoft.Json;
using Scripts.Slots.Fun.Core.Server.Response;


namespace Core.Server.Response
{
public class FunJsonErrorResponse
{
	public FunJsonErrorResponse()
	{
		;
	}


	[JsonProperty(PropertyName = "error")]
	public FunErrorEntity Error
	{ get; set; }


	public override string ToString()
	{
		return string.Format("Error: {0}", Error);
	}
}
}
