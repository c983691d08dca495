/*
 * The JSON error object: a numeric code, a message and an "errors" list of ErrorDescription
 * entries. FunJsonErrorResponse wraps it under the "error" key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Scripts.Slots.Fun.Core.Server.Response
{
public sealed class FunErrorEntity
{
	public FunErrorEntity()
	{
		;
	}


	[JsonProperty(PropertyName = "code")]
	public int Code
	{ get; set; }
	
	
	[JsonProperty(PropertyName = "message")]
	public string Message
	{ get; set; }
	
	
	/// <summary>
	/// Stays null when the JSON has no "errors" array.
	/// </summary>
	[JsonProperty(PropertyName = "errors")]
	public IList<ErrorDescription> Errors
	{ get; set; }


	public override string ToString()
	{
		return string.Format("Code: {0}, Message: {1}, Errors: {2}", Code, Message, StringUtil.List2Str(Errors));
	}
}
}
