/*
 * Fills each configured label with reward text for the current bet and line count. Each entry's
 * Index and Coef, scaled by the bet and optionally by lines, go to RewardInfo.GetInfoLabel. Start
 * does the first fill, and later re-enables or bet, max-bet and lines messages refill.
 */
using UnityEngine;
using System;
using UnitySlot;

namespace OliversBar
{
    public class InfoPage : MonoBehaviour
    {
        [Serializable]
        public class Info
        {
            public UILabel Label;
            public int Index;
            public int Coef;
	        public bool dependLineCount;
        }

        [SerializeField]
        private Info[] infoList;

        private RewardInfo rewardInfo;

        private void OnEnable()
        {
	        // The first enable only creates the helper, since Start runs Set after it.
	        if (rewardInfo == null)
	        {
		        rewardInfo = new RewardInfo();
	        }
	        else
	        {
		        Set();
	        }
        }

        private void Start()
        {
            Set();
        }

        private void BetMessage(int i)
        {
            Set();
        }

	    private void MaxBetMessage(int i)
	    {
		    Set();
	    }

	    private void LinesMessage(int i)
	    {
		    Set();
	    }

		private void Set()
		{
			int multiplier = (int)GameState.CurrentGame.Bet;
			int lineCount = GameState.CurrentGame.Lines;

			foreach (var info in infoList)
			{
				// For example, Coef 5 with dependLineCount on 20 lines at bet 1 requests the label for
				// 100. The multiplier is the bet.
				info.Label.text = rewardInfo.GetInfoLabel(info.Index, info.Coef * multiplier * (info.dependLineCount ? lineCount : 1));
			}
		}
    }
}
