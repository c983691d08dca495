/*
 * Switches among four info panels (common, win, risk and bet), and ResetState hides all of them
 * before one is shown. A spin shows a random tip sprite. Each win-line message fills the icon row
 * from the reel symbols picked by that line's bitmask. After the last line's message, a one-second
 * wait either flags a pending bonus or shows the risk panel. OnEnable then shows the risk panel if
 * a bonus was flagged and there is a win; otherwise it shows the bet panel.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnitySlot;

namespace Fruit2
{
	public class InfoBoxMain : MonoBehaviour 
	{
		[SerializeField]
		private GameObject infoCommon;
		[SerializeField]
		private GameObject infoWin;
		[SerializeField]
		private GameObject infoRisk;
		[SerializeField]
		private GameObject infoBet;

		[SerializeField]
		private SpriteRenderer infoCommonRenderer;
		[SerializeField]
		private Sprite 
			wildCardInfoSprite, barrelIconInfoSprite, chestIconInfoSprite;
		
		[SerializeField]
		private UITable winLineTable;
		[SerializeField]
		private UI2DSprite[] iconPlaces;
		[SerializeField]
		private Sprite[] icons;
		[SerializeField]
		private UILabel lineNumberLabel, lineScoreLabel;

		/// <summary>
		/// Set when a super game follows the spin, and cleared by the next OnEnable that finds a
		/// positive total win.
		/// </summary>
		private bool bonus = false;
		/// <summary>
		/// Index into WinLines for the next WinMessage; only SpinCompleteMessage resets it to 0.
		/// </summary>
		private int winIndex;
		private const int reelsNum = 5, rowsNum = 3;

		private CurrentSlotInfo slotInfo;

		void Start()
		{
			ResetState();
			ShowInfo();
			
			var obj = GameObject.FindGameObjectWithTag("SlotContainer");
			slotInfo = obj.GetComponent<CurrentSlotInfo>();
		}
		
		void OnEnable()
		{
			if (bonus && GameState.CurrentGame.TotalWinScore > 0)
			{
				ShowTakeOrWin();
				bonus = false;
			}
			else
			{
				ResetState();
				infoBet.SetActive(true);
			}
		}
		
		public void SpinMessage()
		{
			ShowInfo();
		}
		
		public void WinMessage(UnitySlot.WMWinInfo info)
		{
			// The scatter win comes as line 0, which has no cells to show.
			if (info.line == 0) return;
			List<int> winSymbolsIndexs = new List<int>();
			// Holds one bitmask per line, where bit i marks cell i of the 15 cells (reelsNum ×
			// rowsNum); a mask of 21 has bits 0, 2 and 4 set, giving cells 0, 2 and 4.
			int linePosition = slotInfo.linesIndex[info.line - 1];
			
			for (int i = 0; i < 15; i++) {
				int pos = 1 << i;
				if ((pos & linePosition) != 0) {
					winSymbolsIndexs.Add(i);
				}
			}
			
			// WinLinesLength runs parallel to WinLines; a negative length means the match counts
			// from the other end, so cells and icon places are reversed. The lines come in the
			// order of WinLines, which may list a line twice.
			int line = winIndex++;
			int linesLenght = GameState.CurrentGame.WinLinesLength[line];
				
			if (linesLenght < 0)
				winSymbolsIndexs.Reverse();
			
			for (int i = 0; i < iconPlaces.Length; i++) {
				var place = iconPlaces[linesLenght > 0 ? i : iconPlaces.Length - 1 - i];
				// Symbol ids start at 1, so id 1 uses icons[0].
				place.sprite2D = icons[GameState.CurrentGame.ReelSymbols[winSymbolsIndexs[i]] - 1];
				// Only the first |length| iterations are shown; with length -3 and 5 places,
				// iterations 0 to 2 show places 4, 3 and 2.
				if (i < Mathf.Abs(linesLenght))
					place.gameObject.SetActive(true);
				else
					place.gameObject.SetActive(false);
			}
			
			lineNumberLabel.text = info.line.ToString();
			lineScoreLabel.text = StringUtil.FormatMoney(info.amount, false);
			
			infoRisk.SetActive(false);
			infoCommon.SetActive(false);
			infoBet.SetActive(false);
			infoWin.SetActive(true);
			
			winLineTable.Reposition();
			// The last flag is true when this message used the final WinLines entry.
			StartCoroutine(ShowWinLinesInfo(info, line == GameState.CurrentGame.WinLines.Count - 1));
		}

		private void SpinCompleteMessage()
		{
			winIndex = 0;
			// With no win lines, no WinMessage follows, so the bonus flag or the bet panel is set
			// here instead.
			if (GameState.CurrentGame.WinLines.Count == 0)
			{
				if (GameState.CurrentGame.CurrentSuperGames.Count > 0)
				{
					bonus = true;
					return;

				}
				ResetState();
				infoBet.SetActive(true);
			}
		}

		private IEnumerator ShowWinLinesInfo(WMWinInfo info, bool last) 
		{
			yield return new WaitForSeconds(1f);
			
			// A pending super game leaves the risk panel for OnEnable to show; otherwise it is
			// shown at once.
			if (last)
			{
				if (GameState.CurrentGame.CurrentSuperGames.Count > 0)
				{
					bonus = true; 
				}
				else
				{
					ShowTakeOrWin();
				}
			}
		}
		
		private void ShowTakeOrWin()
		{	
			ResetState();
			infoRisk.SetActive(true);
			
			// Cancels any ShowWinLinesInfo that is still waiting, so it cannot change panels
			// later.
			StopAllCoroutines();
		}
		
		private void ShowInfo()
		{
			ResetState();
			
			// With int arguments the maximum is excluded, so the result is 0, 1 or 2.
			switch (UnityEngine.Random.Range(0, 3)) 
			{
				case 0:
					infoCommonRenderer.sprite = wildCardInfoSprite;
					break;
				case 1:
					infoCommonRenderer.sprite = barrelIconInfoSprite;
					break;
				case 2:
					infoCommonRenderer.sprite = chestIconInfoSprite;
					break;
			}
			
			infoCommon.SetActive(true);
			StopAllCoroutines();
		}
		
		private void ResetState() 
		{
			infoRisk.SetActive(false);
			infoWin.SetActive(false);
			infoCommon.SetActive(false);
			infoBet.SetActive(false);
		}
	}
}
