/*
 * Animates the bonus-game gnome: the Animator's "Lives" integer follows the bet or the bonus
 * lives, idle triggers fire at random intervals, and lever, win and lose messages fire their
 * triggers. Several methods find the object tagged BonusGameContainer and broadcast to it and its
 * children, so other bonus objects can react to lever and wagon completion and to gem or slime
 * sounds. The slime broadcast also carries whether the last lose was the protected one. The
 * Animator is cached in Start, and the methods with a null check do nothing before then.
 */
using System;
using UnityEngine;

using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Core.Server;

public class GnomeBonusAnimator : MonoBehaviour
{
    private Animator _anim;

    private float nextIdleTime = 3;

    string[] triggersIdle = new string[] { "Blink", "PointUp", "PointUp2" };

    private bool lastSlimeWithProtect;

	void Start ()
    {
        _anim = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        // OnEnable runs before Start on the first activation, so this guard skips that one and
        // acts only on later re-enables.
        if (_anim != null)
        {
            AnimateRandom(triggersIdle);
            // Two lives when the total bet reaches the session's life bet, otherwise one; e.g.
            // total bet 10 against life bet 10 gives 2.
            _anim.SetInteger("Lives", UnitySlot.GameState.CurrentGame.TotalBet >= SessionData.Instance.LifeBet ? 2 : 1);
        }
    }

    private void BonusGameChangeLivesMessage()
    {
        if (_anim != null)
            _anim.SetInteger("Lives", UnitySlot.GameState.FreeGame.Lives);
    }

    public Transform[] leversAnchors;

    public void BonusGameLeverStartMessage(int wagonNum)
    {
        transform.position = leversAnchors[wagonNum].position;

        _anim.SetTrigger("Lever");
    }

    private void BonusGameGnomeLeverComplete()
    {
        var container = GameObject.FindGameObjectWithTag("BonusGameContainer");
        container.BroadcastMessage("BonusGameGnomeLeverCompleteMessage", SendMessageOptions.DontRequireReceiver);
    }

    public void BonusGameGnomeWagonWinCompleteMessage()
    {
        _anim.SetTrigger("Win");
    }

    public void BonusGameGnomeWagonLoseCompleteMessage()
    {
        // The two lose handlers split on lives: this one fires only with no lives left, the
        // protected one only with at least one, so for a given count at most one of them triggers
        // "Lose".
        if (UnitySlot.GameState.BonusGame.Lives < 1)
        {
            lastSlimeWithProtect = false;
            _anim.SetTrigger("Lose");
        }
    }

    public void BonusGameGnomeWagonLoseProtectedCompleteMessage()
    {
        if (UnitySlot.GameState.BonusGame.Lives > 0)
        {
            lastSlimeWithProtect = true;
            _anim.SetTrigger("Lose");
        }
    }

    public void BonusGameGnomeWagonComplete()
    {
        var container = GameObject.FindGameObjectWithTag("BonusGameContainer");
        container.BroadcastMessage("BonusGameGnomeWagonCompleteMessage", SendMessageOptions.DontRequireReceiver);
    }

    public void BonusGameGnomeWagonCompleteMessage()
    {
        _anim.SetInteger("Lives", UnitySlot.GameState.BonusGame.Lives);
    }

    public void BonusGameLoseMessage()
    {
    }

    public void BonusGameStart()
    {
        ResetState();
        BonusGameChangeLivesMessage();
    }

    void Update()
    {
        if (Time.time < nextIdleTime)
        {
            return;
        }
        AnimateRandom(triggersIdle);
    }

    void AnimateRandom(string[] arr)
    {
        if (arr.Length < 1)
        {
            return;
        }
        int r = Random.Range(0, arr.Length);
        _anim.SetTrigger(arr[r]);
        // Random.Range with ints excludes its upper bound, so the next idle comes 5 or 6 seconds
        // later.
        nextIdleTime = Time.time + Random.Range(5, 7);
    }

    void ResetAnimation()
    {
        AnimatorStateInfo state = _anim.GetCurrentAnimatorStateInfo(0);
        int currentState = state.fullPathHash;
        _anim.Play(currentState, -1, 0f);
    }

    void ResetState()
    {
        if (_anim != null)
            _anim.SetTrigger("Reset");
    }

    public void PlayGemSound()
    {
        var container = GameObject.FindGameObjectWithTag("BonusGameContainer");
        container.BroadcastMessage("BonusGameGemSoundMessage", SendMessageOptions.DontRequireReceiver);
    }

    public void PlaySlimeSound()
    {
        var container = GameObject.FindGameObjectWithTag("BonusGameContainer");
        container.BroadcastMessage("BonusGameSlimeSoundMessage", lastSlimeWithProtect, SendMessageOptions.DontRequireReceiver);
    }
}
