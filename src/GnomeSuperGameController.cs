/*
 * Runs the super (door) game. BonusGameWinMessage shows its container, and a chest choice sends a
 * door request. The result in GameState.BonusGame is checked after the response, after the key
 * animation and after the open animation, each time to pick win or lose broadcasts. A win needs
 * both Coef and Score above zero. After the chest opens, a delayed routine counts the prize into
 * the info bar and the chosen chest's label. It then resets everything and hands control back to
 * the slot controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnitySlot;
using Object = UnityEngine.Object;

public class GnomeSuperGameController : MonoBehaviour
{
    private GameObject bonusGameContainer;
    /// <summary>
    /// Sent as the argument of every outcome broadcast and used as the index into prizeLabels.
    /// </summary>
    private int choosedChestId;
    public GameObject gameContainer;
    public SpriteFont[] prizeLabels;
    public float prizeTime = 2f;

    private void OnEnable()
    {
        bonusGameContainer = GameObject.FindGameObjectWithTag("BonusGameContainer");
        if (bonusGameContainer == null)
        {
            LogUtil.D(this, "Warning! Can't find gameobject with tag 'BonusGameContainer' (GnomeSuperGameController) ");
        }
    }

    public void BonusGameStart()
    {
        ResetState();
    }

    public void SuperGameResetMessage()
    {
        ResetLabels();
    }

    private void ResetState()
    {
        ResetLabels();
        // The container stays hidden until BonusGameWinMessage shows it.
        gameContainer.SetActive(false);
    }

    private void ResetLabels()
    {
        for (int i = 0; i < prizeLabels.Length; i++)
        {
            var label = prizeLabels[i];
            if (label != null)
            {
                label.SetText(string.Empty);
            }
        }
    }

    public void BonusGameWinMessage()
    {
        gameContainer.SetActive(true);
    }

    public void SuperGameChooseChestMessage(int chestId)
    {
        choosedChestId = chestId;
        ServerHelper.DoorBonusGame(OnServerResponse, OnServerError, "door");
    }

    private void OnServerError()
    {
        GameEnded();
    }

    private void OnServerResponse()
    {
        if (GameState.BonusGame.Coef > 0 && GameState.BonusGame.Score > 0)
            bonusGameContainer.BroadcastMessage("SuperGameWinMessage", choosedChestId, SendMessageOptions.RequireReceiver);
        else
        {
            bonusGameContainer.BroadcastMessage("SuperGameLoseMessage", choosedChestId, SendMessageOptions.RequireReceiver);
        }
    }

    public void SuperGameKeyAnimationCompleteMessage()
    {
        if (GameState.BonusGame.Coef > 0 && GameState.BonusGame.Score > 0)
            bonusGameContainer.BroadcastMessage("SuperGameOpenChestWinMessage", choosedChestId,
                SendMessageOptions.RequireReceiver);
        else
        {
            bonusGameContainer.BroadcastMessage("SuperGameOpenChestLoseMessage", choosedChestId,
                SendMessageOptions.RequireReceiver);
        }
    }

    public void SuperGameOpenAnimationCompleteMessage()
    {
        StopAllCoroutines();
        // The delay starts before the outcome broadcast, so scoring time runs from the end of the
        // opening animation whatever the outcome.
        StartCoroutine(DelayedGameReset());
        if (GameState.BonusGame.Coef > 0 && GameState.BonusGame.Score > 0)
            bonusGameContainer.BroadcastMessage("SuperGameChestWinMessage", choosedChestId,
                SendMessageOptions.RequireReceiver);
        else
        {
            bonusGameContainer.BroadcastMessage("SuperGameChestLoseMessage", choosedChestId,
                SendMessageOptions.RequireReceiver);
        }
    }

    private IEnumerator DelayedGameReset()
    {
        // Timeline: a 2 s pause, then counting in its own coroutine over about prizeTime seconds,
        // then GameEnded 5.5 s later.
        yield return new WaitForSeconds(2f);
        AnimateScore();
        
        ShowTotalScore();
        bonusGameContainer.BroadcastMessage("SuperGameShowScoreMessage", choosedChestId,
            SendMessageOptions.RequireReceiver);
        yield return new WaitForSeconds(5.5f);
        GameEnded();
    }

    private void GameEnded()
    {
        // The reset broadcast goes out first so the chests, arrow, gnome and labels reset before
        // the container is hidden.
        bonusGameContainer.BroadcastMessage("SuperGameResetMessage", SendMessageOptions.RequireReceiver);
        ResetState();
        var gameBase = GameObject.FindGameObjectWithTag("SlotMenuGameContainer");
        if (gameBase != null)
        {
            var slot = gameBase.GetComponent<SlotController>();
            slot.BonusGameEnded();
        }
    }

    private void ShowTotalScore()
    {
        var infoBar = GameObject.FindGameObjectWithTag("InfoBarSlotMenu");
        StartCoroutine(ShowTotalScore(infoBar.GetComponent<SlotMenuInfoBar>()));
    }

    private IEnumerator ShowTotalScore(SlotMenuInfoBar infoBar)
    {
        // Example: Coef 4 with prizeTime 2 gives 0.5 s steps. The label tweens 4→3, 3→2, 2→1, 1→0,
        // and the bar gains one TotalBet per step. With Coef 0 or less the loop is skipped and
        // only the final total is set.
        int coef = GameState.BonusGame.Coef;
        float time = 1f*prizeTime/coef;
        while (coef > 0)
        {
            coef--;
            yield return new WaitForSeconds(time);
            // The tween calls tweenOnUpdateCallBack on this object by name with the interpolated
            // values.
            iTween.ValueTo(gameObject, iTween.Hash(
                "from", coef + 1,
                "to", coef,
                "time", time,
                "onupdatetarget", gameObject,
                "onupdate", "tweenOnUpdateCallBack",
                "easetype", iTween.EaseType.linear));
            SoundManager.Instance.Play("bonus:money");
            double bet = GameState.CurrentGame.TotalBet;
            // Inside the loop coef + 1 is at least 1, so Mathf.Min yields 1 and each step adds
            // exactly one bet.
            infoBar.Win += Mathf.Min(1, coef + 1)*bet;
        }
        // The final assignment replaces the stepped sum with the server total.
        infoBar.Win = GameState.CurrentGame.TotalWinScore;
    }

    private void AnimateScore()
    {
    }

    private void tweenOnUpdateCallBack(int newValue)
    {
        // prizeLabels needs an entry for every chest id that can be chosen.
        prizeLabels[choosedChestId].SetText(newValue + string.Empty);
    }
}
