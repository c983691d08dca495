/*
 * Basic free-spin reply plus FgScores. Here FgScores is an int array, whereas in
 * FunBookOfRaFreeSpinResponse it is a single int.
 */
namespace Core.Server.Response.FreeSpin
{
public class FunSharkyFreeSpinResponse : FunBasicFreeSpinResponse
{
	public FunSharkyFreeSpinResponse()
	{
		;
	}


	public int[] FgScores
	{
		get; set;
	}


	public override string ToString()
	{
		return base.ToString() + string.Format("FgScores: {0}", StringUtil.Array2Str(FgScores));
	}
}
}
