/*
 * One detail entry of a server error, with domain, reason and message read from the JSON keys of
 * the same names. FunErrorEntity holds a list of these entries.
 */
using Newtonsoft.Json;


namespace Scripts.Slots.Fun.Core.Server.Response
{
public sealed class ErrorDescription
{
	public ErrorDescription()
	{
		;
	}


	[JsonProperty(PropertyName = "domain")]
	public string Domain
	{ get; set; }
	
	
	[JsonProperty(PropertyName = "reason")]
	public string Reason
	{ get; set; }
	
	
	[JsonProperty(PropertyName = "message")]
	public string Message
	{ get; set; }


	public override string ToString()
	{
		return string.Format("Domain: {0}, Reason: {1}, Message: {2}", Domain, Reason, Message);
	}
}
}
