/*
 * Switches the cat between three animations: each play sets one Animator bool and clears the other
 * two. Idle is forced every seven seconds, a win plays Idle2, and a spin picks one of the three at
 * random.
 */
using UnityEngine;
using System;
using UnitySlot;
using Random = UnityEngine.Random;

namespace Slots.Scripts.UI.Slots.Keks {
public class Cat_Animation_Logic : CharacterAnimator
{

	public Animator CatAnimator;

	private DateTime lastRoll;

	private void Start() {

		lastRoll = DateTime.Now;
	}

	/// <summary>
	/// Uses the system clock, so the seven-second timer does not follow Unity's time scale.
	/// </summary>
	void Update()
	{
		if ((DateTime.Now - lastRoll).TotalSeconds >= 7.0)
		{
			Play_Animation_Idle();
			lastRoll = DateTime.Now;
		}
	}

	private void Play_Animation_Idle() {
		CatAnimator.SetBool ("Idle", true);
		Stop_Animation_Idle_2 ();
		Stop_Animation_Sleep ();
	}

	public void Play_Animation_Idle_2() {
		CatAnimator.SetBool ("Idle2", true);
		Stop_Animation_Idle ();
		Stop_Animation_Sleep ();
	}

	public void Play_Animation_Sleep() {
		CatAnimator.SetBool ("Sleep", true);
		Stop_Animation_Idle ();
		Stop_Animation_Idle_2 ();
	}

	public void Stop_Animation_Idle() {
		CatAnimator.SetBool ("Idle", false);
	}

	public void Stop_Animation_Idle_2() {
		CatAnimator.SetBool ("Idle2", false);
	}

	public void Stop_Animation_Sleep() {
		CatAnimator.SetBool ("Sleep", false);
	}

	public void WinMessage() {
		Play_Animation_Idle_2 ();
	}
	
	public void SpinMessage() {
		// rand runs from 0 to 99: 0–32 plays idle, 33–65 Idle2 and 66–99 sleep, about a third
		// each.
		int rand = Random.Range (0, 100);
		
		if (rand >= 0 && rand < 33) {
			Play_Animation_Idle();
		} else if (rand >= 33 && rand < 66) {
			Play_Animation_Idle_2();
		} else if (rand >= 66 && rand <= 100) {
			Play_Animation_Sleep();
		}
		
	}
	
	/// <summary>
	/// The risk-game hooks do nothing for the cat on its own.
	/// </summary>
	public override void RiskWinAnimate(){}
	public override void RiskLoseAnimate(){}
	public override void ResetState(){}
	public override void RiskWinForward(){}
	
}
}
