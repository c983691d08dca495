/*
 * Drives one info box in one of two modes chosen by isDouble: outside the double it shows a
 * sprite, then the winning line number and amount, then the risk prompt after a one-second delay;
 * in the double it shows the value the win doubles to. ResetState hides the objects of the current
 * mode and resets the attached CharacterAnimator, and each display step calls it first so only one
 * view shows at a time.
 */
using System;
using UnityEngine;
using UnitySlot;

namespace Slots.Scripts.UI.Slots.Garage
{
    public class GarageDoubleInfoBoxController : MonoBehaviour
    {
        public SpriteRenderer sprite;
        public GameObject WinLineInfo;
        public GameObject RiskText;

        public UILabel LineNumberLabel;
        public UILabel LineScoreLabel;

        public bool isDouble; 

        public GameObject DoubleToText;
        public UILabel[] DoubleToValues;

        public CharacterAnimator animator;

        void Start()
        {
            ResetState();
            ShowSprite();
        }
	
        public void WinMessage(WMWinInfo info)
        {
            ResetState();
            WinLineInfo.SetActive(true);
            LineNumberLabel.text = info.line.ToString();
            LineScoreLabel.text = StringUtil.FormatMoney(info.amount, false);
            // Stopping any pending delay first leaves only the latest win's wait to lead to
            // ShowTakeOrWin.
            if (timer != null)
            {
                timer.Stop();
            }
            timer = gameObject.AddDelayedActionToObject(new TimeSpan(0,0,1), OnTakeOrWinDelay);
            LogUtil.D("GarageDoubleInfoBoxController");
        }

        private void OnTakeOrWinDelay(object s, EventArgs e)
        {
            ShowTakeOrWin();
        }

        private void ShowTakeOrWin()
        {
            ResetState();
            RiskText.SetActive(true);
        }

        private void ShowSprite()
        {
            ResetState();
            // In double mode the sprite stays hidden after the reset.
            if (isDouble) {
                return;
            }
            sprite.enabled = true;
        }

        public void SpinMessage()
        {
            ShowSprite();
        }

        public void DoubleNextStepMessage() 
        {
            if (isDouble) {
                // Shows twice the current total win, e.g. 50 becomes 100, on every DoubleToValues
                // label.
                ShowDouble((float)GameState.CurrentGame.TotalWinScore * 2f);
            }
        }

        public void DoubleMessage() 
        {
            ShowSprite();
        }

        public void ShowDouble(float value)
        {
            ResetState();
            foreach (var everyValue in DoubleToValues)
            {
                everyValue.text = StringUtil.FormatMoney(value, false);
            }
            DoubleToText.SetActive(true);
        }

        private void ResetState()
        {
            if (!isDouble)
            {
                RiskText.SetActive(false);
                WinLineInfo.SetActive(false);
                sprite.enabled = false;
            }
            else
            {
                DoubleToText.SetActive(false);
            }
            animator.ResetState();
        }
    
        ExecuteOnTime timer = null;
    }
}
