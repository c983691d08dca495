using UnityEngine;
using System.Collections;
using UnitySlot;

namespace Slots.Scripts.UI.Slots.Haunter {
/// <summary>
/// Bonus Game for Haunter.
/// </summary>

public class BonusGame : UnitySlot.BonusGameBase
{
    // Currently in stage 1 (0) or 2 (1).
    private int currentStage = 0;

    // Animators for stage 1's caps.
    [SerializeField]
    private Animator[] stage1Caps;

    // SpriteNumber that displays the player's current coefficient.
    [SerializeField]
    private SpriteNumber WinValue;

    // SpriteNumbers that display the coefficient won with each stage 1 cap.
	[SerializeField]
    private SpriteNumber[] CapsCoeffs; 

    // Which caps have been opened.
	private bool[] openedCaps;

    // Number of Open Caps.
	private int openedCapsCounter;

    [SerializeField]
    private Animator man;

    // Stage 2's covers.
	[SerializeField]
    private GameObject[] dashCovers;
    
    [SerializeField]
    private Animator[] dashAni;

    // The ghost which appears when the player loses.
    [SerializeField]
    private GameObject[] dashBones;

    // Animator for the arrows which accompanies the covers in stage 2.
	[SerializeField]
    private Animator arrowAni;

    // Animator for the man's cloud which accompanies the covers in stage 2.
  	[SerializeField]
    private Animator manCloud;

    [SerializeField]
    private GameObject[] bonusStages;

    // Arrows that light up on the stage 2 cover the player has selected.
    [SerializeField]
    private GameObject[] lightedArrows;

    // Collider for ending the bonus game (after the player has opened a
    // cover in stage 2).
    [SerializeField]
    private Collider bonusOverCollider;

    private double winTotal;
    private double winCurrent;
    private double winCurrentCoef;

    // Has the player selected the stage 2 cover?
    private bool coverWasOpened = false;

    // Index of the cap / cover the player has selected.
    private int selectedCap = -1;

    public override void Init()
    {
        base.Init();

        coverWasOpened = false;

        bonusStages[0].SetActive(true);
        bonusStages[1].SetActive(false);

        openedCaps = new bool[stage1Caps.Length];
        for (int i = 0; i < openedCaps.Length; i++)
        {
            openedCaps[i] = false;
        }
        for (int i = 0; i < CapsCoeffs.Length; i++)
        {
            CapsCoeffs[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < stage1Caps.Length; i++)
        {
            stage1Caps[i].SetInteger("state", 0);
        }

        openedCapsCounter = 0;

        dashCovers[0].SetActive(true);
        dashCovers[1].SetActive(true);

        dashAni[0].gameObject.SetActive(false);
        dashAni[1].gameObject.SetActive(false);

        dashBones[0].SetActive(false);
        dashBones[1].SetActive(false);
        
        arrowAni.enabled = true;
        arrowAni.gameObject.SetActive(true);
        manCloud.enabled = false;
        manCloud.gameObject.SetActive(false);
        
        lightedArrows[0].SetActive(false);
        lightedArrows[1].SetActive(false);
        bonusOverCollider.enabled = false;

        currentStage = 0;

        winTotal = CommonHelper.SlotMenuInfoBar.Win;
        winCurrent = 0;
        winCurrentCoef = 0;
        WinValue.Value = winCurrent;

        SetupForWaiting();
    }

    /// <summary>
    /// Executed when the Player selects a cap in stage 1.
    /// </summary>
    /// <param name="selCap">The index of the chosen cap.</param>
    /// <returns></returns>
    IEnumerator OpenCap(int selCap)
    {
        // Take off the cap.
        man.SetInteger("state", 1);

        // Play the cap animation (1 = lose, 2 = win).
        int state = BonusIsOver(false) ? 1 : 2;
        // The coefficient from the server response has already been added to winCurrentCoef before
        // this coroutine starts, so BonusIsOver reflects this pick.
        stage1Caps[selCap].SetInteger("state", state);

		yield return new WaitForSeconds(0.5f);

        // Play appropriate cap-opening sound.
        SoundManager.Instance.Play(BonusIsOver(false) ? "bonus:opencap:lose" : "bonus:opencap:win");

        // The displayed total jumps to the accumulated coefficient only after the half-second cap
        // animation has started.
        WinValue.Value = winCurrentCoef;

        if (!BonusIsOver(false))
        {
            // The player hasn't lost. Display the coefficient.
            CapsCoeffs[selCap].gameObject.SetActive(true);
            CapsCoeffs[selCap].Value = GameState.BonusGame.Coef;
        }
        else
        {
            // The player has lost. The previous caps' coefficients are
            // counted down to 0 and paid out.
	
            Coroutine dec = StartCoroutine(DecrementCapsValue());
            // Waiting on the inner coroutine keeps the bonus from ending until every opened cap
            // has been counted down and paid.
            yield return dec;
        }

        yield return new WaitForSeconds(1f);

        // A losing pick ends the bonus; otherwise SetupForWaiting re-enables the unopened caps and
        // may switch to stage 2.
        if (BonusIsOver(false))
        {
            // The bonus is over. End the bonus game.
            CommonHelper.SlotController.BonusGameEnded();
        }
        else
        {
            SetupForWaiting();
        }
        
        yield return new WaitForSeconds(1f);

        // This runs one second after BonusGameEnded or SetupForWaiting, so it can override the
        // spin state SetupForWaiting just chose.
        man.SetInteger("state", 0);
    }

    // Gradually decrement the caps' coefficients to 0 and add the equivalent
    // wins to the player's win.
    // This is executed when the player opens a losing cap.
    IEnumerator DecrementCapsValue()
    {
        for (int i = 0; i < CapsCoeffs.Length; i++)
        {
            // Get the remaining coefficient of the current cap.
            double coef = CapsCoeffs[i].Value;

            // Hidden caps are skipped, which covers caps never opened and caps whose value is
            // still left from an earlier round.
            if (CapsCoeffs[i].gameObject.activeSelf && coef > 0)
            {
                // The count-down takes 0.7 s (1.7 s for coefficients above 3).
                double time = (coef > 3 ? 1.7f : 0.7f) / coef;

                while (CapsCoeffs[i].Value > 0)
                {
                    // Give the player the win for a single decrement.
                    WinValue.Value--;
                    // Each unit of coefficient pays one total bet, so the info bar win rises by
                    // coef × TotalBet in all.
                    CapsCoeffs[i].Value--;

                    // Play the number decrement sound.
                    SoundManager.Instance.Play("move:num:bns");

                    CommonHelper.SlotMenuInfoBar.Win +=
                        GameState.CurrentGame.TotalBet;

                    // Wait between one decrement and the next.
                    yield return new WaitForSeconds ((float) time);
                }

                yield return new WaitForSeconds(0.3f);
            }
        }

        yield break;
    }

    IEnumerator OpenCover(int selCover)
    {
        const int WinState = 2;

        // Stop the ticking sound.
        SoundManager.Instance.Stop("bonus:stage2:tiktak");

        // Set up the state to be passed to the Animator.
        bool bonusIsOver = BonusIsOver(true);
        // State 1 is the losing animation and 2 the winning one, in both the cover and cloud
        // animators.
        int state = (bonusIsOver) ? 1 : WinState;

        // Set active / inactive the proper covers and dashAni
        // gameObjects and play the corresponding animation.
        dashCovers[selCover].SetActive(false);
        dashBones[selCover].SetActive(bonusIsOver);
        dashAni[selCover].gameObject.SetActive(!bonusIsOver);
        dashAni[selCover].SetInteger("state", state);

        arrowAni.gameObject.SetActive(false);
        lightedArrows[0].SetActive(selCover == 0);
        lightedArrows[1].SetActive(selCover == 1);

        manCloud.enabled = true;
        manCloud.gameObject.SetActive(true);
        manCloud.SetInteger("state", state);
        man.SetInteger("state", 1);

        yield return new WaitForSeconds(0.5f);
        WinValue.Value = winCurrentCoef;

        yield return new WaitForSeconds(1f);

        // Play the appropriate sounds.
        SoundManager.Instance.Play(
            bonusIsOver ? "bonus:stage2:lose" : "bonus:stage2:win");

        // If the player has won...
        if (!bonusIsOver)
        {
            // Play the stage 2 music.
            SoundManager.Instance.Play("bonus:stage2:winmusic");
        }

        // The starting value is captured so that the whole count-down takes about 3 seconds.
        // Example: a value of 6 gives 0.5 s per step. A value of 0 skips the loop.
        double coef = WinValue.Value;

        while (WinValue.Value > 0)
        {
            // Give the player the win for a single decrement.
        	WinValue.Value--;

            // Play the number decrement sound.
        	SoundManager.Instance.Play("move:num:bns");

        	CommonHelper.SlotMenuInfoBar.Win 
                += UnitySlot.GameState.CurrentGame.TotalBet;

            // The loop pays one TotalBet per unit, the same as the stage 1 count-down.
            yield return new WaitForSeconds((float) (3 / coef));
        }

        bonusOverCollider.enabled = !bonusIsOver;

        yield return new WaitForSeconds(bonusIsOver ? 1.5f : 1.5f);

        SoundManager.Instance.Stop("bonus:stage2:winmusic");
        CommonHelper.SlotController.BonusGameEnded();
    }

    void OnPressBonusOver()
    {
    }

    /// <summary>
    /// Executed when the request to the server has been processed.
    /// </summary>
    /// <param name="bonusGameState">The returned bonus game state.</param>
    void OnServerRequestResponse(BonusGameState bonusGameState)
    {
        // All three totals add up across every step. The stage is read here, after the response,
        // so the coroutine matches the request that was sent.
        winTotal += bonusGameState.Score;
        winCurrent += bonusGameState.Score;
        winCurrentCoef += bonusGameState.Coef;

        if (currentStage == 0)
        {
    		StartCoroutine(OpenCap(selectedCap));
        }
        else
        {
            StartCoroutine(OpenCover(selectedCap));
        }
    }

    void SendRequestToServer()
    {
        if (currentStage == 0)
        {
            // The player just opened a cap.
            // Send a request to the server to process the bonus step.
            RequestSafeGameStep(ServerHelper.SafeBonusGame, 
                OnServerRequestResponse, () =>
            {
                // When the request fails the bonus is ended, so the player is not left with the
                // colliders disabled.
                CommonHelper.SlotController.BonusGameEnded();
            },
            "safe");
        }
        else
        {
            RequestDoorGameStep(ServerHelper.DoorBonusGame,
                OnServerRequestResponse, () =>
            {
                // Stage 2 starts the ticking sound, so it has to be stopped here as well if the
                // request fails.
                SoundManager.Instance.Stop("bonus:stage2:tiktak");
                CommonHelper.SlotController.BonusGameEnded();
            },
            "door");
        }

    }

    /// <summary>
    /// Executed when the Player selects a cap.
    /// </summary>
    void OnPressedCap(int cap)
    {
        // Prevents opening the same cover twice in stage 2.
        if (coverWasOpened)
        {
            OnPressBonusOver();
            return; 
        }
	
        // Colliders stay off until the response arrives, which blocks a second pick while a
        // request is in flight.
        SetEnableColliders (false);
    	
        selectedCap = cap;

        if (currentStage == 0)
        {
            openedCapsCounter++;
            // selectedCap must be a valid index into openedCaps, and that array is sized by
            // stage1Caps.
            openedCaps [selectedCap] = true;
    			
            man.SetInteger("state", 0);
        }
        else
        {
            // Only one cover can be opened in stage 2.
            coverWasOpened = true;
        }
        
        SendRequestToServer();
    }

    /// <summary>
    /// Wrapper function for the corresponding Trigger annotation.
    /// </summary>
    void OnPressedLeftCover()
    {
        OnPressedCap(0);
    }

    /// <summary>
    /// Wrapper function for the corresponding Trigger annotation.
    /// </summary>
    void OnPressedRightCover()
    {
        OnPressedCap(1);
    }

    /// <summary>
    /// Wrapper function for the corresponding Trigger annotation.
    /// </summary>
    void OnPressedCap1()
    {
        OnPressedCap(0);
    }

    /// <summary>
    /// Wrapper function for the corresponding Trigger annotation.
    /// </summary>
    void OnPressedCap2()
    {
        OnPressedCap(1);
    }

    /// <summary>
    /// Wrapper function for the corresponding Trigger annotation.
    /// </summary>
    void OnPressedCap3()
    {
        OnPressedCap(2);
    }

    /// <summary>
    /// Wrapper function for the corresponding Trigger annotation.
    /// </summary>
    void OnPressedCap4()
    {
        OnPressedCap(3);
    }

    /// <summary>
    /// Wrapper function for the corresponding Trigger annotation.
    /// </summary>
    void OnPressedCap5()
    {
        OnPressedCap(4);
    }

    /// <summary>
    /// Prepare the game objects to wait for an open cap / cover action.
    /// </summary>
    void SetupForWaiting()
    {
        // Put the character into one of the spin states (2..4).
        man.SetInteger("state", Random.Range(2, 5));

        if (currentStage == 0)
        {
            // Whether you go to stage 2 or not...
            if (openedCapsCounter == stage1Caps.Length)
            {
                // The switch happens only after every cap has been opened without losing.
                currentStage = 1;
                bonusStages[0].SetActive(false);
                bonusStages[1].SetActive(true);
          
                // Play phase 2 game music.
                SoundManager.Instance.Play ("bonus:stage2:initmusic");
                        
                // Play clock ticking noise.
                SoundManager.Instance.Play ("bonus:stage2:tiktak");
            }

            // Only the colliders of unopened caps stay active.
            for(int i = 0; i < colliders.Length; i++)
            {
                // colliders and openedCaps are indexed together, so colliders needs no more
                // entries than stage1Caps has.
                colliders[i].enabled = !openedCaps[i];
            }
        }
        else
        {
            SetEnableColliders (true);
        }
    }
}
}
