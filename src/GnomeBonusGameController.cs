/*
 * Runs the bonus wagon round by sending BroadcastMessage calls through the object tagged
 * BonusGameContainer. Enabling this component announces BonusGameStart. Picking a lever stores its
 * number and requests the round result from the server. The reply leads to the lever animation, or
 * straight to the completion check when isDebug is set. That check ends with a counted win when
 * GameState.BonusGame.StartDoorGame is set, or with a counted reset and a hand-back to the slot
 * controller when no lives remain. Outcomes are read from GameState.BonusGame, not from the
 * callback arguments.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnitySlot;

public class GnomeBonusGameController : MonoBehaviour
{
    /// <summary>
    /// Number of the lever picked last. Every later wagon broadcast carries it so each lever and
    /// wagon can compare it with its own name.
    /// </summary>
    private int wagonActivated;
    private GameObject bonusGameContainer;
    public bool isDebug;
    public GameObject gameContainer;
    /// <summary>
    /// Drained one after another by CountdownAllWagons. Each label's text is parsed as an integer
    /// count.
    /// </summary>
    public SpriteFont[] labelsWagons;
    public float labelAnimationTime = 2f;

    private void OnEnable()
    {
        bonusGameContainer = GameObject.FindGameObjectWithTag("BonusGameContainer");
        if (bonusGameContainer == null)
        {
            LogUtil.D(this, "Warning! Can't find gameobject with tag 'BonusGameContainer'");
        }

        // RequireReceiver makes Unity log an error when no component under the container has a
        // BonusGameStart method.
        bonusGameContainer.BroadcastMessage("BonusGameStart", SendMessageOptions.RequireReceiver);
    }

    private void ResetState()
    {
        gameContainer.SetActive(true);
    }

    public void BonusGameStart()
    {
        ResetState();
    }

    public void BonusGameWinMessage()
    {
        gameContainer.SetActive(false);
    }

    public void BonusGameGnomeLeverCompleteMessage()
    {
        // A coefficient above zero counts as a wagon win. Zero or less sends the lose message.
        // Both carry the picked lever number.
        if (GameState.BonusGame.Coef > 0)
            bonusGameContainer.BroadcastMessage("BonusGameWagonWinMessage", wagonActivated,
                SendMessageOptions.RequireReceiver);
        else
            bonusGameContainer.BroadcastMessage("BonusGameWagonLoseMessage", wagonActivated,
                SendMessageOptions.RequireReceiver);
    }


    public void BonusGameChooseWagonMessage(int leverNum)
    {
        wagonActivated = leverNum;
        // The result arrives through the callbacks. On an error the round ends at once through
        // GameEnded.
        ServerHelper.SafeBonusGame(OnSafeBonusGameRequest, OnSafeBonusError, "safe");
    }

    private void OnSafeBonusError()
    {
        GameEnded();
    }

    private void OnSafeBonusGameRequest()
    {
        // Debug mode skips the lever animation and goes straight to the completion check.
        if (isDebug)
        {
            LogUtil.D(this, "======== **** GnomeBonusGameController DEBUG enabled. skipping animations **** ======== ");
            BonusGameGnomeWagonCompleteMessage();
            return;
        }

        bonusGameContainer.BroadcastMessage("BonusGameLeverStartMessage", wagonActivated,
            SendMessageOptions.RequireReceiver);
    }

    public void BonusGameGnomeWagonCompleteMessage()
    {
        // The door flag is checked before the lives. If the flag is false and Lives is 1 or more,
        // nothing happens and the round waits for another pick. StopAllCoroutines keeps two
        // countdowns from running at once.
        if (GameState.BonusGame.StartDoorGame)
        {
            StopAllCoroutines();
            StartCoroutine(DelayedGameWin());
            return;
        }

        if (GameState.BonusGame.Lives < 1)
        {
            bonusGameContainer.BroadcastMessage("BonusGameLoseMessage", wagonActivated,
                SendMessageOptions.RequireReceiver);
            StopAllCoroutines();
            StartCoroutine(DelayedGameReset());
            return;
        }
    }

    private IEnumerator DelayedGameWin()
    {
        // The counters drain fully and a one-second pause follows before the win broadcast. This
        // class's BonusGameWinMessage hides gameContainer when it receives that broadcast.
        yield return StartCoroutine(CountdownAllWagons());
        yield return new WaitForSeconds(1f);
        bonusGameContainer.BroadcastMessage("BonusGameWinMessage", wagonActivated, SendMessageOptions.RequireReceiver);
    }

    private IEnumerator DelayedGameReset()
    {
        yield return StartCoroutine(CountdownAllWagons());
        yield return new WaitForSeconds(1f);
        bonusGameContainer.BroadcastMessage("BonusGameResetMessage", SendMessageOptions.RequireReceiver);
        GameEnded();
    }

    private IEnumerator CountdownAllWagons()
    {
        // Each label is awaited, so the labels drain strictly in array order.
        for (int i = 0; i < labelsWagons.Length; i++)
        {
            yield return StartCoroutine(CountdownWagon(labelsWagons[i]));
        }
        yield return new WaitForEndOfFrame();
    }

    private IEnumerator CountdownWagon(SpriteFont spriteFont)
    {
        var infoBar = GameObject.FindGameObjectWithTag("InfoBarSlotMenu");
        var bar = infoBar.GetComponent<SlotMenuInfoBar>();
        var val = 0;
        // Empty or non-numeric text leaves val at 0, which skips the loop. Example: text "3" shows
        // 3, 2, 1 over about 0.15 s and adds TotalBet to the bar three times.
        int.TryParse(spriteFont.text, out val);
        while (val > 0)
        {
            spriteFont.SetText(val.ToString());
            SoundManager.Instance.Play("bonus:money");
            yield return new WaitForSeconds(0.05f);
            bar.Win += GameState.CurrentGame.TotalBet;
            val--;
        }
        yield return new WaitForEndOfFrame();
        // This final assignment overwrites the stepped additions, so the bar always ends at
        // TotalWinScore.
        bar.Win = GameState.CurrentGame.TotalWinScore;
    }

    private void GameEnded()
    {
        ResetState();
        // If no object has this tag, the hand-back to the slot controller is skipped.
        var gameBase = GameObject.FindGameObjectWithTag("SlotMenuGameContainer");
        if (gameBase != null)
        {
            var slot = gameBase.GetComponent<SlotController>();
            slot.BonusGameEnded();
        }
    }
}
