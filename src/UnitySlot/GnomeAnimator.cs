/*
 * Animates the gnome with Animator triggers picked at random from fixed lists: idle ones when the
 * idle time passes, win ones on spin start and risk win, lose ones on risk loss, and a fixed one
 * on a forward risk step. The first idle comes at 5 seconds of game time, and each later pick
 * pushes the next idle to seven seconds after it.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Color = UnityEngine.Color;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace UnitySlot
{
    public class GnomeAnimator : CharacterAnimator
    {
        private Animator _anim;

        private float nextIdleTime = 5;

        string[] triggersIdle = new string[] { "Yawn", "Blink", "Tired" };
        string[] triggersLose = new string[] { "BadGemThrow", "BadGemCrush" };
        string[] triggersWin = new string[] { "PlaceGemAndSmile", "SmileAndPickup", "GoodGemTake", "GoodGemTakeAndSmile" };

        private void Start()
        {
            _anim = GetComponent<Animator>();
        }

        private void Update()
        {
            if (Time.time < nextIdleTime)
            {
                return;
            }
            LogUtil.D("START IDLE");
            AnimateRandom(triggersIdle);
        }

        public void WinMessage()
        {
        }

        private void SpinStartMessage ()
        {
            AnimateRandom(triggersWin);
        }

        private void SpinCompleteMessage ()
        { 
        }

        public override void RiskWinAnimate()
        {
            AnimateRandom(triggersWin);
        }
        public override void RiskLoseAnimate()
        {
            AnimateRandom(triggersLose);
        }
        public override void RiskWinForward()
        {
            AnimateRandom(new[] { "PlaceGemAndSmile" });
        }
        public override void ResetState()
        {
            LogUtil.D("RESET STATE");
            ResetAnimation();
        }

        void AnimateRandom(string[] arr)
        {
            // An empty list fires nothing and leaves the idle schedule unchanged.
            if (arr.Length < 1)
            {
                return;
            }
            ResetAnimation();
            int r = Random.Range(0, arr.Length);
            _anim.SetTrigger(arr[r]);
            LogUtil.D("TRIGGER NAME: " + arr[r]);
            // Random.Range with ints excludes its upper bound, so this always adds exactly 7
            // seconds.
            nextIdleTime = Time.time + Random.Range(7, 8);
        }

        void ResetAnimation()
        {
        }

        /// <summary>
        /// Waits one frame, then restores the Animator's normal playback speed.
        /// </summary>
        IEnumerator ResetAnimator()
        {
            LogUtil.D("RESET ANIMATOR");
            yield return 0;
            _anim.speed = 1;
        }

        
    }
}
