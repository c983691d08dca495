/*
 * Reply for a double round: the new Balance, the Win, a Cards array and an optional NextDealerCard
 * that stays null when none is given.
 */
namespace Core.Server.Response
{
public class FunDoubleGameResponse
{
	public FunDoubleGameResponse()
	{
		;
	}


	public long Balance
	{
		get; set;
	}


	public int Win
	{
		get; set;
	}


	public int[] Cards
	{
		get; set;
	}


	public int? NextDealerCard
	{
	    get; set;
	}


	public override string ToString()
	{
		return string.Format("Balance: {0}, Win: {1}, Cards: {2}, NextDealerCard: {3}", Balance, Win, StringUtil.Array2Str(Cards), NextDealerCard);
	}
}
}
