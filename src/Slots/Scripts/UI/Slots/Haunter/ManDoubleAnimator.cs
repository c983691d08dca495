using System.Collections;
using UnityEngine;
using UnitySlot;

namespace Slots.Scripts.UI.Slots.Haunter {

/// <summary>
/// Manages the behaviours of the man and the cloud in the risk step in the
/// Haunter game.
/// </summary>
public class ManDoubleAnimator : CharacterAnimator
{
    [SerializeField]
    private Animator manAnimator;

    [SerializeField]
    private Animator cloudAnimator;

    private bool firstOnEnableSound;

    enum State
    {
        Idle = 0,
        Win = 1,
        Spin1 = 2,
        Spin2 = 3,
        Spin3 = 4,
        Count = 5
    }

    /// <summary>
    /// The game will turn this on and off any time
    /// we skip between the risk step and the spin step.
    /// </summary>
	void OnEnable()
	{
        // Put the character into one of the spin states.
	    SetState((State) Random.Range((int) State.Spin1, (int) State.Count));

        cloudAnimator.gameObject.SetActive(false);

        // This flag is set again on every enable and is only logged.
        firstOnEnableSound = true;
        LogUtil.D(string.Format("[Haunter.ManDoubleAnimator] "
            + "firstOnEnableSound => {0}",
            firstOnEnableSound));
    }

    void Start()
    {
        SetState(State.Idle);
    }

    void SetState(State state)
    {
        manAnimator.SetInteger("state", (int)state);
    }

    public override void RiskWinAnimate()
    {
        SetState(State.Win);

        cloudAnimator.gameObject.SetActive(true);
        // The cloud state selects the outcome: 1 lose, 2 win, 3 forward.
        cloudAnimator.SetInteger("state", 2);

        StartCoroutine(AniAfterWin());
        SoundManager.Instance.Play("risk:win");
    }

    public override void RiskLoseAnimate()
    {
        // A loss also uses the Win state for the man; only the cloud state differs.
        SetState(State.Win);

        cloudAnimator.gameObject.SetActive(true);
        cloudAnimator.SetInteger("state", 1);

        StartCoroutine(AniAfterWin());
    }

    public override void ResetState()
    {
    }

    public override void RiskWinForward()
    {
        SetState(State.Win);

        cloudAnimator.gameObject.SetActive(true);
        cloudAnimator.SetInteger("state", 3);

        StartCoroutine(AniAfterWin());
        SoundManager.Instance.Play("risk:forward");
    }

    IEnumerator AniAfterWin()
    {
        yield return new WaitForSeconds(0.5f);
    	// The two waits add up to 3.5 s before the character goes back to a random spin state and
    	// the cloud is hidden.
    	yield return new WaitForSeconds(3.0f);

        SetState((State) Random.Range((int) State.Spin1, (int) State.Count));
        cloudAnimator.gameObject.SetActive(false);
    }
}
}
