/*
 * Shows the doubling prompt. On enable it plays the risk waiting sound, and both message methods
 * display twice the current total win as money and make the prompt text and value visible.
 */
using UnityEngine;

using UnitySlot;
using static CommonHelper;

namespace FairyLand2
{
	public class InfoBoxDouble : MonoBehaviour
	{

		public GameObject DoubleToText;
		public UILabel DoubleToValue;
		
		void OnEnable()
		{
            SoundManager.Instance.Play("risk:wait");            
        }
		
		public void DoubleNextStepMessage()
		{
			ShowDouble(GameState.CurrentGame.TotalWinScore * 2.0d);
		}
		
		public void DoubleMessage()
		{			
			ShowDouble(GameState.CurrentGame.TotalWinScore * 2.0d);	
		}
		
		public void ShowDouble(double value)
		{           
			DoubleToValue.text = StringUtil.FormatMoney(value);
            DoubleToText.SetActive(true);
            DoubleToValue.enabled = true;
		}
	}
}
