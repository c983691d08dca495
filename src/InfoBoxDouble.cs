/*
 * Shows the risk-round result either as a Win, Lose or Forward label animation or as a sprite
 * number for the score; each call hides the other view.
 */
using UnitySlot;
using UnityEngine;

public class InfoBoxDouble : CharacterAnimator 
{
	[SerializeField]
	private GameObject winInfo;
	[SerializeField]
	private SpriteNumber spriteNumber;
	[SerializeField]
	private Animator stateLabel;

	public override void ResetState()
	{

	}
	
	public override void RiskLoseAnimate()
	{
		winInfo.SetActive(false);
		stateLabel.gameObject.SetActive(true);
		stateLabel.Play("Lose");
	}
	
	public override void RiskWinAnimate()
	{
		winInfo.SetActive(false);
		stateLabel.gameObject.SetActive(true);
		stateLabel.Play("Win");
	}
	
	public override void RiskWinForward()
	{
		winInfo.SetActive(false);
		stateLabel.gameObject.SetActive(true);
		stateLabel.Play("Forward");
	}

	public void DoubleNextStepMessage()
	{
		// Shows the score the next doubling step would give, so a total win of 50 displays 100.
		SetScore(GameState.CurrentGame.TotalWinScore * 2);
	}

	public void SetScore(double score)
	{
		winInfo.SetActive(true);
		stateLabel.gameObject.SetActive(false);
		spriteNumber.Value = score;
	}
}
