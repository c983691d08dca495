/*
 * A wagon whose GameObject name gives its number. Win or lose broadcasts with a matching number
 * trigger DropGem or DropSlime. The completion methods broadcast results back through
 * BonusGameContainer. After a gem, the wagon shows GameState.BonusGame.Coef in its child
 * SpriteFont. Between events it fires Shine at random intervals.
 */
using System;
using UnityEngine;
using UnitySlot;

public class GnomeBonusWagon : MonoBehaviour
{
    private SpriteFont _spriteFont;

    private Animator _anim;
    /// <summary>
    /// An absolute Time.time value, not an interval.
    /// </summary>
    private float nextIdleTime;

    private void Start()
    {
        _anim = GetComponent<Animator>();
        _spriteFont = GetComponentInChildren<SpriteFont>();
        // The integer overload of Random.Range excludes the maximum, so this gives 5, 6 or 7.
        // Time.time is not added here, so if Start runs after that second, the first Shine fires
        // on the next Update.
        nextIdleTime = UnityEngine.Random.Range(5, 8);
    }

    private void Update()
    {
        if (Time.time < nextIdleTime) return;
        _anim.SetTrigger("Shine");
        nextIdleTime = Time.time + UnityEngine.Random.Range(5, 8);
    }

    private void ResetState()
    {
        if (_anim != null)
        {
            _anim.SetTrigger("Reset");
        }
        if (_spriteFont != null)
            _spriteFont.SetText(string.Empty);
    }

    public void BonusGameStart()
    {
        ResetState();
    }

    /// <summary>
    /// The win-complete message goes out before the coefficient is written to the label.
    /// </summary>
    public void GemAnimationComplete()
    {
        var gameBase = GameObject.FindGameObjectWithTag("BonusGameContainer");
        gameBase.BroadcastMessage("BonusGameGnomeWagonWinCompleteMessage", SendMessageOptions.RequireReceiver);
        ShowCoef();
    }

    public void SlimeAnimationComplete()
    {
        var gameBase = GameObject.FindGameObjectWithTag("BonusGameContainer");
        gameBase.BroadcastMessage("BonusGameGnomeWagonLoseCompleteMessage", SendMessageOptions.RequireReceiver);
    }

    public void SlimeProtectedAnimationComplete()
    {
        var gameBase = GameObject.FindGameObjectWithTag("BonusGameContainer");
        gameBase.BroadcastMessage("BonusGameGnomeWagonLoseProtectedCompleteMessage", SendMessageOptions.RequireReceiver);
    }

    public void BonusGameWagonLoseMessage(int wagonNum)
    {
        if (int.Parse(name) != wagonNum) return;
        _anim.SetTrigger("DropSlime");
    }

    public void BonusGameWagonWinMessage(int wagonNum)
    {
        if (int.Parse(name) != wagonNum) return;
        _anim.SetTrigger("DropGem");
    }

    private void ShowCoef()
    {
        // Concatenating with string.Empty turns the integer coefficient into label text.
        _spriteFont.SetText(GameState.BonusGame.Coef + string.Empty);
    }
}
