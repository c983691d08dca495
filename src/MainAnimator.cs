/*
 * Drives the free-spin display of the main slot screen. SpinMessage spends one free game before
 * each spin, and SpinCompleteMessage counts reel symbols equal to 10 and adds any award. Starting
 * a series from zero plays the supergame animation and arms waitFirstFreespinAnimation.
 * ShowWinLinesCompletedMessage then turns that flag into a coroutine that holds
 * GameState.CurrentGame.IsDone false while the bonus cells animate.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnitySlot;

public class MainAnimator : MonoBehaviour
{
    #region Variables

    [SerializeField]
    private Animator foregroundAnimation;

    private int freespin;
    private int oldFreespin;
    /// <summary>
    /// Set when SpinMessage spends the final free game. It lets SpinCompleteMessage tell a
    /// retrigger on the last spin apart from the end of the series.
    /// </summary>
    private bool last;

    [SerializeField]
    private UILabel freeGameCount;

    private bool waitFirstFreespinAnimation = false;

    #endregion

    #region Unity lifecycle

    private void OnEnable()
    {
        if (freespin > 0)
        {
            foregroundAnimation.Play("supergameStatic");
        }
    }

    #endregion

    #region Message handling

    private void CloseFreeSpinMessage()
    {
        // Cancels a pending StopBonusMusic and a running PlayFreeSpinAnimaions, so neither can
        // change sound or cell animation after the reset.
        CancelInvoke();
        StopAllCoroutines();

        freespin = 0;
        last = false;
        freeGameCount.text = string.Empty;

        foregroundAnimation.Play("static");

        StopBonusMusic();
        waitFirstFreespinAnimation = false;
        SlotController slotController = CommonHelper.SlotController;
        slotController.SlotLinesManager.ResetState();
        slotController.SlotReelsManager.AnimateBonusCells(false);
        UnitySlot.GameState.CurrentGame.IsDone = true;
    }

    private void BonusMessage()
    {
        SoundManager.Instance.Play("bonus:music");
        this.Invoke("StopBonusMusic", 3f);
    }

    private void StopBonusMusic()
    {
        SoundManager.Instance.Stop("bonus:music");
    }

    private void ShowWinLinesCompletedMessage()
    {
        if (waitFirstFreespinAnimation)
        {
            waitFirstFreespinAnimation = false;
            StartCoroutine(PlayFreeSpinAnimaions());
        }
    }

    private IEnumerator PlayFreeSpinAnimaions()
    {
        // Keeps the game marked as not done until the cell animation ends; IsDone returns to true
        // below or in CloseFreeSpinMessage.
        GameState.CurrentGame.IsDone = false;

        if (GameState.CurrentGame.WinLines.Count > 0)
        {
            // Small smoothing
            yield return new WaitForSeconds(0.9f);
        }

        SlotController slotController = CommonHelper.SlotController;
        slotController.SlotLinesManager.ResetState();
        yield return new WaitForSeconds(0.1f);
        slotController.SlotReelsManager.AnimateBonusCells(true, "freeSpin");

        yield return new WaitForSeconds(2.9f); // go figure when the animation ends
        slotController.SlotReelsManager.AnimateBonusCells(false);
        GameState.CurrentGame.IsDone = true;
    }

    private void SpinCompleteMessage()
    {
        int freeSpinCount = GameState.CurrentGame.ReelSymbols.Count(i => i == 10);
        int awardFreegames = 0;
        // Example: three matching symbols award 10, four award 20 and five award 50; any other
        // count leaves 0.
        switch (freeSpinCount)
        {
            case 3:
                awardFreegames = 10;
                break;
            case 4:
                awardFreegames = 20;
                break;
            case 5:
                awardFreegames = 50;
                break;
        }

        if (awardFreegames > 0)
        {
            SoundManager.Instance.Play("freespin:music");

            // The intro plays only when no series is running. A retrigger on the last free game
            // (freespin 0, last true) just adds to the count.
            if (freespin == 0 && !last)
            {
                foregroundAnimation.Play("supergame");
                waitFirstFreespinAnimation = true;
            }
        }
        freespin += awardFreegames;

        if (freespin > 0)
        {
            freeGameCount.text = freespin.ToString();
        }
        else if (last)
        {
            freeGameCount.text = string.Empty;
            foregroundAnimation.Play("static");
        }

        last = false;
    }

    public void ReturnFreeSpinValueBeforeDisconnect()
    {
        // Undoes the decrement made by the latest SpinMessage; last and the label keep their
        // current values.
        freespin = oldFreespin;
    }

    private void SpinMessage()
    {
        oldFreespin = freespin;
        if (freespin > 0)
        {
            freespin--;
            if (freespin == 0)
            {
                last = true;
            }
            freeGameCount.text = freespin.ToString();
        }
    }

    #endregion
}
