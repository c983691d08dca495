/*
 * Sets the Animator's "Work" bool true on the spin-start message and false on spin complete, using
 * the Animator cached in Start.
 */
using System;
using UnityEngine;

using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class GearAnimator : MonoBehaviour
{
    private Animator _anim;

    void Start ()
    {
        _anim = GetComponent<Animator>();
    }
	
    private void SpinStartMessage ()
    {
        _anim.SetBool("Work", true);
    }

    private void SpinCompleteMessage ()
    {
        _anim.SetBool("Work", false);
    }
}
