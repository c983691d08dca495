/*
 * Drives the pirate character's Animator and start sounds. Every seven seconds Update picks a
 * random idle state, a win plays the pistol shot, and a bonus plays either the barrel start sound
 * or a chest sound chosen by the chest count.
 */
using UnityEngine;
using System.Linq;
using UnitySlot;
using System.Collections.Generic;

namespace Pirate
{
public class MainController : MonoBehaviour
{
    private const float idleTimer = 7.0f;
    private float idleTime;
    private Animator animator;
    
    void Awake ()
    {
        this.animator = GetComponent<Animator>();
	}

    private void WinMessage()
    {
        animator.Play("PistolShot");
    }

    private void BonusMessage()
    {
        if(GameState.CurrentGame.CurrentSuperGames[0].Keyword == "superbarrel")
        {
            SoundManager.Instance.Play("main:barrel:start");
            Invoke("StopBarrelStartSound", 3);
        }
        else
        {
            List<int> reelSymbols = GameState.CurrentGame.ReelSymbols;
            int chestCount = Mathf.Min(5, reelSymbols.Count(x => x == 10));
            // Symbol 10 counts as a chest, capped at five, so three chests play
            // main:chest:start:3.
            SoundManager.Instance.Play("main:chest:start:" + chestCount);
        }
    }

    private void StopBarrelStartSound()
    {
        SoundManager.Instance.Stop("main:barrel:start");
    }

    void Update ()
    {
        idleTime += Time.deltaTime;
        if (idleTime >= idleTimer)
        {
            idleTime = 0;
            animator.SetInteger("IdleState", Random.Range(0, 4));
        }
	}
}
}
