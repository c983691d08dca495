/*
 * Reads a password from the JSON "password" key. ToString includes its value.
 */
using Newtonsoft.Json;


namespace Core.Server.Response
{
public class FunPswdResponse
{
	public FunPswdResponse()
	{
		;
	}


	[JsonProperty(PropertyName = "password")]
	public string Password
	{ get; set; }


	public override string ToString()
	{
		return string.Format("Password: {0}", Password);
	}
}
}
