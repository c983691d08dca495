/*
 * Controls the granny's reactions with three Animator bools, Platok, Sleep and Finger, plus an
 * eyes object that serves as her idle. Playing one reaction sets its bool, clears the other two
 * and hides the eyes. The eyes return at the next two-second tick of Update, which runs on the
 * system clock. Enabling or disabling the component clears every bool and hides the eyes. The
 * risk-game overrides map a win or forward step to Finger, a loss to Platok and a reset to idle.
 */
using System;
using UnityEngine;
using UnitySlot;
using Random = UnityEngine.Random;

namespace Slots.Scripts.UI.Slots.Keks {
public class Granny_Animation_Logic : CharacterAnimator
{
	public GameObject GrannyEyes;
	public Animator GrannyAnimator;
	private DateTime lastRoll;

	private void OnEnable()
	{
		LogUtil.D(this, "OnEnable");

		Stop_Animation_Idle();
		Sleep_Finished();
		Finger_Finished();
		Platok_Finished();
	}

	private void OnDisable()
	{
		LogUtil.D(this, "OnDisable");

		Stop_Animation_Idle();
		Sleep_Finished();
		Finger_Finished();
		Platok_Finished();
	}

    private void Start()
    {
        lastRoll = DateTime.Now;
    }

    void Update()
    {
        if ((DateTime.Now - lastRoll).TotalSeconds >= 2.0)
        {
            lastRoll = DateTime.Now;
			Play_Animation_Idle();
        }
    }


    public void WinMessage()
    {
        int rand = Random.Range(0, 100);

        // rand runs from 0 to 99: 1–33 plays Finger, 34–66 Platok and 67–99 Sleep, and a roll of 0
        // plays nothing.
        if (rand > 0 && rand <= 33)
        {
            Play_Animation_Finger();
        }
        else if (rand > 33 && rand <= 66)
        {
            Play_Animation_Platok();
        }
        else if (rand > 66 && rand <= 100)
        {
            Play_Animation_Sleep();
        }
    }

	public override void RiskWinAnimate() {
		Play_Animation_Finger ();
	}

	public override void RiskLoseAnimate() {
		Play_Animation_Platok ();
	}

	/// <summary>
	/// Unlike OnEnable, a reset shows the eyes instead of hiding them.
	/// </summary>
	public override void ResetState() {
		Play_Animation_Idle ();
		Sleep_Finished ();
		Finger_Finished ();
		Platok_Finished ();
	}

	public override void RiskWinForward() {
		Play_Animation_Finger();
	}

	public void Play_Animation_Platok() {
		GrannyAnimator.SetBool ("Platok", true);
		Stop_Animation_Idle ();
		Sleep_Finished ();
		Finger_Finished ();
	}
    
    public void Play_Animation_Sleep() {
		GrannyAnimator.SetBool ("Sleep", true);
		Stop_Animation_Idle ();
		Platok_Finished();
		Finger_Finished ();
	}

	public void Play_Animation_Finger() {
		GrannyAnimator.SetBool ("Finger", true);
		Stop_Animation_Idle ();
		Platok_Finished();
		Sleep_Finished ();
	}

	public void Play_Animation_Idle() {
		GrannyEyes.SetActive (true);
	}

	private void Stop_Animation_Idle() {
		GrannyEyes.SetActive (false);
	}

	public void Platok_Finished() {
		GrannyAnimator.SetBool ("Platok", false);
	}

	
	public void Sleep_Finished() {
		GrannyAnimator.SetBool ("Sleep", false);
	}

	public void Finger_Finished() {
		GrannyAnimator.SetBool ("Finger", false);
	}
}
}
