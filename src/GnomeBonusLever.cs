/*
 * A clickable lever whose GameObject name is parsed as its lever number. A click broadcasts that
 * number as the wagon choice. A static flag shared by all levers blocks further picks until a
 * completion or reset message clears it. The animator bools "No" and "Activated" mark the pulled
 * lever, and a lever that has been activated stays unclickable until reset.
 */
using UnityEngine;
using UnitySlot;

public class GnomeBonusLever : MonoBehaviour
{
    private Animator _anim;
    /// <summary>
    /// Static, so one pending pick locks every lever instance at the same time.
    /// </summary>
    private static bool _pickPending;

    private void Start()
    {
        _anim = GetComponent<Animator>();
    }

    public void OnSwitch()
    {
        if (_pickPending) return;
        _pickPending = true;
        var gameBase = GameObject.FindGameObjectWithTag("BonusGameContainer");
        // int.Parse throws FormatException if the object's name is not an integer.
        gameBase.BroadcastMessage("BonusGameChooseWagonMessage", int.Parse(name), SendMessageOptions.RequireReceiver);
        GetComponent<Collider>().enabled = false;
    }

    public void BonusGameStart()
    {
        ResetState();
    }

    public void BonusGameLeverStartMessage(int wagonNum)
    {
        // Every lever loses its collider during the pull. Only the lever whose name matches the
        // number gets "No".
        GetComponent<Collider>().enabled = false;
        if (int.Parse(name) == wagonNum)
            _anim.SetBool("No", true);
    }

    public void BonusGameWagonWinMessage(int wagonNum)
    {
        // The lever animates the same way for a win and a loss.
        BonusGameWagonLoseMessage(wagonNum);
    }

    public void BonusGameWagonLoseMessage(int wagonNum)
    {
        if (int.Parse(name) != wagonNum) return;
        _anim.SetBool("No", false);
        _anim.SetBool("Activated", true);
    }

    public void BonusGameGnomeWagonCompleteMessage()
    {
        _pickPending = false;
        // Only levers never activated are re-enabled, and only when no door game follows.
        if (_anim.GetBool("Activated") || GameState.BonusGame.StartDoorGame) return;
        GetComponent<Collider>().enabled = true;
    }

    private void ResetState()
    {
        _pickPending = false;
        GetComponent<Collider>().enabled = true;
        if (_anim != null)
        {
            _anim.SetBool("No", false);
            _anim.SetBool("Activated", false);
        }
    }
}
