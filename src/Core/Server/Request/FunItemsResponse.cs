/*
 * Generic reply holder for a list of T items. ToString passes the list to StringUtil.List2Str.
 */
using System.Collections.Generic;


namespace Core.Server.Request
{
public class FunItemsResponse<T>
{
	public FunItemsResponse()
	{
		;
	}


	public IList<T> Items
	{
		get; set;
	}
	
	
	public override string ToString()
	{
		return string.Format("Items: {0}", StringUtil.List2Str(Items));
	}
}
}
