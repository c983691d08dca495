/*
 * Plain holder for an accumulative bonus reply: Step, RemainingTime, Reward, Balance and
 * FortuneWheelReward. Reward and FortuneWheelReward are ints, while Balance and RemainingTime are
 * longs.
 */
namespace Core.Server.Response
{
public class FunAccumulativeBonusResponse
{
	public FunAccumulativeBonusResponse()
	{
		;
	}


	public int Step
	{
		get; set;
	}


	public long RemainingTime
	{
		get; set;
	}
	
	
	public int Reward
	{
		get; set;
	}
	
	
	public long Balance
	{
		get; set;
	}
	
	
	public int FortuneWheelReward
	{
		get; set;
	}
	
	
	public override string ToString()
	{
		return string.Format("Step: {0}, RemainingTime: {1}, Reward: {2}, Balance: {3}, FortuneWheelReward: {4}", Step, RemainingTime, Reward, Balance, FortuneWheelReward);
	}
}
}
