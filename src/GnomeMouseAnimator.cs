/*
 * Drives the mouse character's animator. The "Umbrella" bool follows whether the total bet reaches
 * the session's LifeBet. "Blink" fires at random intervals, and "Wave" fires on spin start. Start
 * waits one second before its first sync, and OnEnable syncs again on later enables once the
 * animator has been cached.
 */
using System.Collections;
using UnityEngine;
using UnitySlot;

public class GnomeMouseAnimator : MonoBehaviour
{
    private Animator _anim;
    /// <summary>
    /// Last value sent to the animator, so the bool is set only when the bet condition changes.
    /// </summary>
    private bool umbrella;
    private float nextIdleTime = 5f;

    private bool Umbrella
    {
        get
        {

            return GameState.CurrentGame.TotalBet >= Core.Server.SessionData.Instance.LifeBet;
        }
    }


    private void OnEnable()
    {
        // OnEnable runs before Start on the first enable, so _anim is still null then and only
        // later re-enables sync here.
        if (_anim != null)
        {
            _anim.SetBool("Umbrella", Umbrella);
            umbrella = Umbrella;
        }
    }

    private IEnumerator Start()
    {
        _anim = GetComponent<Animator>();
        yield return new WaitForSeconds(1f);
        _anim.SetBool("Umbrella", Umbrella);
        umbrella = Umbrella;
    }

    private void Update()
    {
        if (umbrella != Umbrella)
        {
            umbrella = !umbrella;
            _anim.SetBool("Umbrella", umbrella);
        }
        if (Time.time < nextIdleTime) return;
        // Gives an interval of 3, 4 or 5 seconds, because the integer maximum is excluded.
        nextIdleTime = Time.time + Random.Range(3, 6);
        _anim.SetTrigger("Blink");
    }

    private void SpinStartMessage()
    {
        _anim.SetTrigger("Wave");
    }

    private void SpinCompleteMessage()
    {
    }
}
