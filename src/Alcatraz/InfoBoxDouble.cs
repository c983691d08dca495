/*
 * Info panel for the double-up step: enabling it starts the risk waiting sound, and both message
 * methods show twice the current TotalWinScore, so 25 becomes 50.
 */
namespace Alcatraz
{
    using UnitySlot;
    using UnityEngine;

    public class InfoBoxDouble : MonoBehaviour
    {
        public GameObject DoubleToText;

        public UILabel DoubleToValue;

        private void OnEnable()
        {
            SoundManager.Instance.Play("risk:wait");
        }

        //Для бонусной игры, двери
        public void DoubleNextStepMessage() 
        {
            this.ShowDouble(GameState.CurrentGame.TotalWinScore * 2);
        }

        //Для риска из режима зеркала
        public void DoubleMessage()
        {
            this.ShowDouble(GameState.CurrentGame.TotalWinScore * 2);
        }

        /// <summary>
        /// Writes the amount formatted as money and makes the text object and the label visible.
        /// </summary>
        public void ShowDouble(double value)
        {
            this.DoubleToValue.text = StringUtil.FormatMoney(value);
            this.DoubleToText.SetActive(true);
            DoubleToValue.enabled = true;
        }
    }
}
