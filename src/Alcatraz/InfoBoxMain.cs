/*
 * Drives a message panel that shows one of four objects: the bonus notice, the take-or-risk
 * prompt, the win line details or the play-for-credits sprite. ResetState hides them all and stops
 * any pending timer before each message, so only one is shown at a time. A win line message
 * switches to the risk prompt after one second unless super games are pending. SpinCompleteMessage
 * sets the bonus flag when super games are pending, and the next OnEnable then shows the risk
 * prompt if TotalWinScore is above zero.
 */
namespace Alcatraz
{
    using UnityEngine;

    using UnitySlot;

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
        /// Set by SpinCompleteMessage, then read and cleared by the next OnEnable.
        /// </summary>
        private bool bonus;

        /// <summary>
        /// Delayed switch started by WinMessage, kept so ResetState can stop it before it
        /// overwrites a newer message.
        /// </summary>
        private ExecuteOnTime timer;

        /// <summary>
        /// Stops the bonus, superbonus and risk background sounds whenever the panel is enabled
        /// again.
        /// </summary>
        private void OnEnable()
        {
            SoundManager.Instance.Stop("bonus:back");
            SoundManager.Instance.Stop("superbonus:back");
            SoundManager.Instance.Stop("risk:wait");
            this.ResetState();

            if (this.bonus && GameState.CurrentGame.TotalWinScore > 0)
            {
                this.ShowTakeOrWin();
            }
            else
            {
                this.ShowSprite();
            }

            this.bonus = false;
        }

        private void ShowTakeOrWin()
        {
            this.ResetState();
            this.riskText.SetActive(true);
        }

        private void ShowSprite()
        {
            this.ResetState();
            this.playToCredits.SetActive(true);
        }

        public void DoubleMessage()
        {
            this.ShowSprite();
        }

        private void ResetState()
        {
            this.bonusInfo.SetActive(false);
            this.riskText.SetActive(false);
            this.winLineInfo.SetActive(false);
            this.playToCredits.SetActive(false);

            if (this.timer != null)
            {
                this.timer.Stop();
            }
        }

        private void BonusMessage()
        {
            SoundManager.Instance.Play("main:bonus:start");
            this.ResetState();
            this.bonusInfo.SetActive(true);
        }

        //Сообщения о выигрыше в линиях или без линий
        public void WinMessage(WMWinInfo info)
        {
            this.ResetState();
            this.winLineInfo.SetActive(true);
            this.lineNumberLabel.text = info.line.ToString();
            this.lineScoreLabel.text = StringUtil.FormatMoney(info.amount);

            // With super games pending, the line info stays on screen; otherwise it gives way to
            // the risk prompt after one second.
            if (GameState.CurrentGame.CurrentSuperGames.Count == 0)
            {
                this.timer = gameObject.AddDelayedActionToObject(
                    new System.TimeSpan(0, 0, 1),
                    (s, e) => { this.ShowTakeOrWin(); });
            }
        }

        //Сообщение после окончания обычного вращения
        public void SpinMessage()
        {
            this.ShowSprite();
        }

        private void SpinStartMessage()
        {
            this.ShowSprite();
        }

        //Сообщения после окончания вращения, при Риске
        private void SpinCompleteMessage()
        {
            if (GameState.CurrentGame.CurrentSuperGames.Count > 0)
            {
                this.bonus = true;
                return;
            }

            this.ShowSprite();
        }

        private void ago(object s, System.EventArgs e)
        {
            this.ShowTakeOrWin();
        }
    }
}
