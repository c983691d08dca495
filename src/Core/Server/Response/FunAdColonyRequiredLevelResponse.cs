/*
 * Holds a single IsAvailable flag, which is false until it is set.
 */
namespace Core.Server.Response
{
public class FunAdColonyRequiredLevelResponse
{
	public FunAdColonyRequiredLevelResponse()
	{
		;
	}
	
	
	public bool IsAvailable
	{
		get;
		set;
	}
	
	
	public override string ToString()
	{
		return string.Format("IsAvailable: {0}", IsAvailable);
	}
}
}
