/*
 * Base for risk-game characters: the default win, lose and forward reactions only play the
 * matching risk sound, and subclasses must supply ResetState.
 */
using UnityEngine;


namespace UnitySlot {
	public abstract class CharacterAnimator : MonoBehaviour
	{		
		
		public abstract void ResetState();
		
		public virtual void RiskWinAnimate()
		{
			SoundManager.Instance.Play("risk:win");
		}

		public virtual void RiskLoseAnimate()
		{
			SoundManager.Instance.Play("risk:lose");
		}

		public virtual void RiskWinForward()
		{
			SoundManager.Instance.Play ("risk:forward");
		}
		
	}
	
}
