/*
 * Chooses what the main info box shows: a random hint (the play-to-credits text or the wild or
 * bonus sprite), a won line's number and amount, or the risk prompt. SpinCompleteMessage sets
 * bonus when a spin had no line wins but started super games; on the next enable with a positive
 * total win the risk prompt replaces the hint once. After WinMessage, a timer switches to the risk
 * prompt after one second, and a newer win stops the older timer.
 */
using UnityEngine;
using UnSlot = UnitySlot;

namespace SweetLife
{
	public class InfoBoxMain : MonoBehaviour {
		[SerializeField]
		private SpriteRenderer infoSprite;
		[SerializeField]
		private Sprite wildSprite;
		[SerializeField]
		private Sprite bonusSprite;

        [SerializeField]
        private GameObject playToCredits;
        [SerializeField]
        private GameObject riskText;

        [SerializeField]
        private GameObject winLineInfo;
        [SerializeField]
        private SpriteRenderer lineNumberLabel;
        [SerializeField]
        private Sprite[] lineNumberFont;
        [SerializeField]
        private UILabel lineScoreLabel;

	    private bool bonus;

        private ExecuteOnTime timer;

        void OnEnable()
        {
            ResetState();

            if (bonus && UnitySlot.GameState.CurrentGame.TotalWinScore > 0)
            {
                ShowTakeOrWin();
                bonus = false;
            }
            else
            {
                ShowSprite();
            }
        }

        private void ShowTakeOrWin()
        {
            ResetState();
            riskText.SetActive(true);
        }

        private void ShowSprite()
        {
            ResetState();

            // Half the time it shows play-to-credits; otherwise wild or bonus with equal odds, so
            // 25% each.
            if (Random.value > 0.5f)
            {
                playToCredits.SetActive(true);
            }
            else
            {
                infoSprite.sprite = Random.value > 0.5f ? wildSprite : bonusSprite;
                infoSprite.enabled = true;
            }
        }

		public void DoubleMessage()
		{
		   ShowSprite();
		}

		private void ResetState()
		{
            // Every view is hidden first so only one shows at a time.
            riskText.SetActive(false);
            winLineInfo.SetActive(false);
			infoSprite.enabled = false;
            playToCredits.SetActive(false);
		}

        public void WinMessage(UnitySlot.WMWinInfo info)
        {
            ResetState();
            winLineInfo.SetActive(true);
            // Indexed directly by line number, so the font array must be longer than the highest
            // line.
            lineNumberLabel.sprite = lineNumberFont[info.line];
            lineScoreLabel.text = StringUtil.FormatMoney(info.amount, false);

            if (timer != null)
            {
                timer.Stop();
            }

            timer =
                gameObject.AddDelayedActionToObject(
                    new System.TimeSpan(0, 0, 1), (s, e) => ShowTakeOrWin());
        }

		public void SpinMessage()
		{
            ShowSprite();
		}

        private void SpinCompleteMessage()
        {
            if (UnitySlot.GameState.CurrentGame.WinLines.Count == 0 && 
                UnitySlot.GameState.CurrentGame.CurrentSuperGames.Count > 0)
            {

                bonus = true;

            }
        }
	}
}
