/*
 * Animates the gnome in the super (door) game. On a chest choice it moves to the matching point
 * and plays "KeyOpen", then "Win" or "Lose". When each animation ends it broadcasts through
 * BonusGameContainer so the controller can take the next step. A reset moves it back to points[0].
 * On bonus start it sends the lives count from GameState.FreeGame to the animator.
 */
using UnityEngine;
using UnitySlot;

public class GnomeSuperAnimator : MonoBehaviour
{
    /// <summary>
    /// points[0] is the home position and points[chestId] is the stand for each chest, so the array
    /// needs one more entry than the highest chest id.
    /// </summary>
    public Transform[] points;
    private Animator _anim;
    private float nextIdleTime = 3f;

    private string[] triggersIdle = {"PointLeft", "PointRight"};

    private void Start()
    {
        _anim = GetComponent<Animator>();
        LogUtil.D("[Gnome.GnomeSuperAnimator] next idle time => " + nextIdleTime);
        LogUtil.D("[Gnome.GnomeSuperAnimator] triggersIdle => " + triggersIdle);
    }

    private void BonusGameChangeLivesMessage()
    {
        _anim.SetInteger("Lives", GameState.FreeGame.Lives);
    }

    private void ResetState()
    {
        if (_anim != null)
        {
            _anim.SetTrigger("Reset");
        }
        transform.position = points[0].position;
    }

    public void BonusGameStart()
    {
        ResetState();
        BonusGameChangeLivesMessage();
    }

    public void SuperGameChooseChestMessage(int chestId)
    {
        transform.position = points[chestId].position;
        _anim.SetTrigger("KeyOpen");
    }

    public void KeyAnimationComplete()
    {
        var gameBase = GameObject.FindGameObjectWithTag("BonusGameContainer");
        gameBase.BroadcastMessage("SuperGameKeyAnimationCompleteMessage", SendMessageOptions.RequireReceiver);
    }

    public void SuperGameChestWinMessage()
    {
        _anim.SetTrigger("Win");
    }

    public void SuperGameChestLoseMessage()
    {
        _anim.SetTrigger("Lose");
    }

    public void LoseAnimationComplete()
    {
        var gameBase = GameObject.FindGameObjectWithTag("BonusGameContainer");
        // Win and lose completion send the same message. GnomeSuperGameController makes the
        // outcome decision.
        gameBase.BroadcastMessage("SuperGameCompleteMessage", SendMessageOptions.RequireReceiver);
    }

    public void WinAnimationComplete()
    {
        var gameBase = GameObject.FindGameObjectWithTag("BonusGameContainer");
        gameBase.BroadcastMessage("SuperGameCompleteMessage", SendMessageOptions.RequireReceiver);
    }

    public void SuperGameResetMessage()
    {
        ResetState();
    }
}
