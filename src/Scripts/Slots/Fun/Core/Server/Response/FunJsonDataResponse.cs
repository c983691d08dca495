/*
 * Generic wrapper that reads the JSON "data" key into T. ToString formats Data using T's own
 * ToString.
 */
using Newtonsoft.Json;


namespace Scripts.Slots.Fun.Core.Server.Response
{
public class FunJsonDataResponse<T>
{
	public FunJsonDataResponse()
	{
		;
	}


	[JsonProperty(PropertyName = "data")]
	public T Data
	{ get; set; }


	public override string ToString()
	{
		return string.Format("Data: {0}", Data);
	}
}
}
