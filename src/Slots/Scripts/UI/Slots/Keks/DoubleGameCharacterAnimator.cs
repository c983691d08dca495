/*
 * Drives the granny and the cat together for the double game. A risk win or forward step plays the
 * granny's Finger and the cat's Idle2, a loss plays only the granny's Platok, and a reset puts
 * both to sleep.
 */
using UnitySlot;

namespace Slots.Scripts.UI.Slots.Keks {
public class DoubleGameCharacterAnimator : CharacterAnimator
{

	public Granny_Animation_Logic grannyLogic;
	public Cat_Animation_Logic catLogic;

	public override void RiskWinAnimate() {
		grannyLogic.Play_Animation_Finger ();
		catLogic.Play_Animation_Idle_2 ();
	}
	
	public override void RiskLoseAnimate() {
		grannyLogic.Play_Animation_Platok ();
	}
	
	public override void ResetState() {
		grannyLogic.Play_Animation_Sleep ();
		catLogic.Play_Animation_Sleep ();
	}
	
	public override void RiskWinForward() {
		grannyLogic.Play_Animation_Finger ();
		catLogic.Play_Animation_Idle_2 ();
	}
}
}
