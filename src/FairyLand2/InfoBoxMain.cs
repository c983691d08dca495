/*
 * Drives the main info panel, showing one of four child objects at a time: bonus info,
 * play-to-credits, the risk prompt or the winning line details. Each message method first calls
 * ResetState, which hides all four and stops any pending timer, then activates its own object.
 * bonus carries state from SpinCompleteMessage, when super games are queued, to the next OnEnable;
 * there, a positive total win shows the risk prompt instead of play-to-credits.
 */
using System;
using UnityEngine;

using UnitySlot;
using static CommonHelper;

namespace FairyLand2
{
	public class InfoBoxMain : MonoBehaviour
	{
		[SerializeField]
		private GameObject bonusInfo;
		[SerializeField]
		private GameObject playToCredits;
        [SerializeField]
        private GameObject riskText;
        [SerializeField]
        private GameObject winLineInfo;
		
		[SerializeField]
		private UILabel lineNumberLabel;
		[SerializeField]
		private UILabel lineScoreLabel;

        /// <summary>
        /// Set only by SpinCompleteMessage and cleared at the end of OnEnable, so it affects just
        /// one re-enable.
        /// </summary>
        private bool bonus;
        /// <summary>
        /// Pending delayed switch to the risk prompt started by WinMessage; ResetState stops it so
        /// that a later message is not replaced a second afterwards.
        /// </summary>
        private ExecuteOnTime timer;

        void OnEnable()
        {
            SoundManager.Instance.Stop("bonus:background");
            SoundManager.Instance.Stop("superbonus:background");
            ResetState();
            if (bonus && GameState.CurrentGame.TotalWinScore > 0)
            {
                ShowTakeOrWin();
            }
            else
            {
                ShowSprite();
            }
            bonus = false;
        }

        void ShowTakeOrWin()
        {
            ResetState();
            riskText.SetActive(true);
        }

		void ShowSprite()
        {           
            ResetState();
			playToCredits.SetActive(true);
		}

		public void DoubleMessage()
		{            
            ShowSprite();			
		}

		void ResetState()
		{            
			bonusInfo.SetActive(false);
            riskText.SetActive(false);            
            winLineInfo.SetActive(false);
			playToCredits.SetActive(false);
            if (timer != null)
                timer.Stop();						
		}
		
		void BonusMessage()
		{            
            SoundManager.Instance.Play("main:bonus:start");            
            ResetState();
			bonusInfo.SetActive(true);
		}
		
		public void WinMessage(WMWinInfo info)
		{            
			ResetState();
            winLineInfo.SetActive(true);
            lineNumberLabel.text = info.line.ToString();
			lineScoreLabel.text = StringUtil.FormatMoney(info.amount);            
            // The risk prompt replaces the line details after one second only when no super games
            // are queued.
            if (GameState.CurrentGame.CurrentSuperGames.Count == 0)
            {
                timer = this.gameObject.AddDelayedActionToObject(new TimeSpan(0, 0, 1), (s, e) => { ShowTakeOrWin(); });
            }		
		}
		
		public void SpinMessage()
		{            
            ShowSprite();			
		}
		
		void SpinStartMessage()
		{			
            ShowSprite();			
		}
		
		void SpinCompleteMessage()
		{
            if (GameState.CurrentGame.CurrentSuperGames.Count > 0)
            {
                bonus = true;
                return;
            }           
            ShowSprite();
		}

	}
}
