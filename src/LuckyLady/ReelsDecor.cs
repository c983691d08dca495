/*
 * Drives the reel overlay for one slot screen. It counts free spins from scatter symbols and keeps
 * the running win total. It highlights each winning line with frames and line sprites, and it sets
 * the info box, top table and sound cues. Wins stored by WinMessage are shown one at a time by
 * Update, in a loop. ShowWinLinesCompletedMessage counts new free spins and then starts PostSpin,
 * which keeps GameState.CurrentGame.IsDone false while the free-game animations run. Cells are
 * indexed reel * rowsNum + row, and symbol 13 is treated as the scatter throughout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnitySlot;

namespace LuckyLady
{
    public class ReelsDecor : MonoBehaviour
    {
        #region Consts
        private const int reelsNum = 5;
        private const int rowsNum = 3;

        #endregion

        [SerializeField]
        private GameObject[] linesPl;

        [SerializeField]
        private CurrentSlotInfo slotInfo;

        /// <summary>
        /// Free spins still to play. CalcFreeSpinCount adds 15 per trigger and SpinStartMessage
        /// takes one away.
        /// </summary>
        private int freespin;
        /// <summary>
        /// The value freespin had before the latest SpinStartMessage decrement.
        /// ReturnFreeSpinValueBeforeDisconnect restores it.
        /// </summary>
        private int oldFreespin;

        /// <summary>
        /// Total spins awarded in the current free game, including retriggers. It is the
        /// denominator of the "x of y" text.
        /// </summary>
        private int freespinFullCount;
        /// <summary>
        /// first marks the spin that started a free game. last marks the spin that used the final
        /// free spin, until the end animation runs.
        /// </summary>
        private bool first;
        private bool last;

        [SerializeField]
        private GameObject topTable;

        [SerializeField]
        private UILabel topTableLabel;

        [SerializeField]
        private GameObject centerTable;

        [SerializeField]
        private GameObject centerTableBlank;

        [SerializeField]
        private UILabel bigWin;

        [SerializeField]
        private UILabel infobox;

        private RewardInfo rewardInfo = new RewardInfo();

        /// <summary>
        /// Sum of win amounts. It is kept across free spins and cleared only after a normal spin,
        /// at the end of a free game or on close.
        /// </summary>
        private double totalScore;

        [SerializeField]
        private string goodLuckText;

        [SerializeField]
        private string creditsWonText;

        [SerializeField]
        private string placeYourBetText;
        
		[SerializeField]
		private string freespinOfText;


        private SpriteRenderer currentLine;

        [SerializeField]
        private SpriteRenderer[] lines;

        [SerializeField]
        private Sprite[] frames;

        [SerializeField]
        private GameObject transparentBack;

        [SerializeField]
        private WinningIcon[] winningOverlay;

        /// <summary>
        /// Starts at -1 so that the first increment in WinMessage or Update lands on index 0.
        /// </summary>
        private int currentInfoIndex = -1;
        private List<WMWinInfo> winLinesInfo = new List<WMWinInfo>();
        private bool timerActive;

        private List<int> symbols = new List<int>();
        private float time;
        /// <summary>
        /// Seconds each win line stays highlighted before Update moves to the next one.
        /// </summary>
        private float timer = 1f;
        private List<WMWinInfo> infoList;

        #region Messages

        /// <summary>
        /// Tears down every free-game and win display and returns to the idle state.
        /// </summary>
        void CloseFreeSpinMessage()
        {
            infobox.text = Localization.Get(goodLuckText);
            
            freespin = 0;
            first = false;
            last = false;

            CommonHelper.SlotMenuInfoBar.Win = 0;
            infoList = null;

            // Stopping coroutines can abort a PostSpin before it sets IsDone, which is why IsDone
            // is set true at the end of this method.
            StopAllCoroutines();
            CancelInvoke();
            HideAllFrames(true);
            foreach (var item in winningOverlay)
            {
                item.StopStar();
            }
	
            currentInfoIndex = -1;
            winLinesInfo = new List<WMWinInfo>();
            totalScore = 0;
            transparentBack.SetActive(false);
            topTable.SetActive(false);
            topTableLabel.text = string.Empty;
            centerTable.SetActive(false);
            centerTableBlank.SetActive(false);
            bigWin.text = string.Empty;
            timerActive = false;
            time = 0;

            freespinFullCount = 0;
            
            GameState.CurrentGame.IsDone = true;
        }

        private void OnEnable()
        {
            Reset();

            infobox.text = Localization.Get(goodLuckText);

            topTable.SetActive(false);

            // Line placeholders are toggled only after two frame ends have passed, so the line
            // count read in PostEnable is the one current at that time.
            StartCoroutine(PostEnable());

            SoundManager.Instance.Stop("risk:wait");
        }

        private IEnumerator PostEnable()
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            var linesCount = GameState.CurrentGame.Lines;
            for (var i = 0; i < linesPl.Length; i++)
            {
                // Placeholders at or beyond the configured line count are deactivated.
                linesPl[i].SetActive(i < linesCount);
            }
        }

        private void Update()
        {
            int length = winLinesInfo.Count;
            // Nothing cycles until WinMessage has stored at least one line.
            if (length > 0)
            {
                time += Time.deltaTime;
                if (time >= timer)
                {
                    time = 0;
                    currentInfoIndex += 1;
                    // Wraps around. With 3 stored lines, index 2 becomes 0, so the lines repeat
                    // for as long as the list is kept.
                    currentInfoIndex = currentInfoIndex % length;
                    ApplyWinInfo(winLinesInfo[currentInfoIndex]);
                }
            }
        }

        /// <summary>
        /// Clears the stored win lines and hides every overlay completely. Free-spin counters and
        /// totalScore are kept.
        /// </summary>
        void Reset()
        {
            LogUtil.D("[ReelsDecor] Reset, timer active => " + timerActive);
            timerActive = false;
            currentInfoIndex = -1;
            winLinesInfo = new List<WMWinInfo>();
            HideAllFrames(true);
            transparentBack.SetActive(false);
        }

        public void ShowWinLinesCompletedMessage()
        {
            // Free spins must be counted before PostSpin reads freespin, first and last.
            CalcFreeSpinCount();
            StartCoroutine(PostSpin());
        }

        public void ReturnFreeSpinValueBeforeDisconnect()
        {
            // Only the count is restored; last is left as it is.
            freespin = oldFreespin;
        }

        IEnumerator PostSpin()
        {
            GameState.CurrentGame.IsDone = false;
            // A one-second pause happens only when the spin paid a line win or a scatter win.
            if (GameState.CurrentGame.WinLinesLength.Count > 0 || GameState.FreeGame.ScatterScore > 0)
            {
                yield return new WaitForSeconds(1f);
            }

            if (totalScore > 0)
            {
                // During free spins totalScore is cumulative, so the top table shows the free-game
                // total so far.
                ShowScore(totalScore);
            }

            // last keeps the free-spin path for the spin that used the final free spin, even
            // though freespin is 0 by then.
            if (freespin > 0 || last)
            {
                HideAllFrames(true);
                winLinesInfo.Clear();
                yield return StartCoroutine(ShowCurrentFreeSpinResult());
            }
            else
            {
                // Outside free spins the total belongs to one spin only, so it is cleared here.
                totalScore = 0;
                if (GameState.CurrentGame.WinLines.Count == 0)
                {
                    infobox.text = Localization.Get(placeYourBetText);
                }
            }

            GameState.CurrentGame.IsDone = true;
        }
		
		IEnumerator ShowCurrentFreeSpinResult()
		{
			// first without last means a fresh trigger. When a trigger lands on the final free
			// spin, CalcFreeSpinCount clears both flags, so neither the start nor the end
			// animation plays and the free game continues.
			if (first && !last)
			{
				yield return StartCoroutine(FirstFreeSpinAnimation());
			}
			else
			{
				// last is cleared before the end animation so that a later spin does not take the
				// free-spin path.
				var currentLast = last;
				if (currentLast)
					last = false;
				if (currentLast)
				{
					yield return StartCoroutine(AnimateEndFreeGame());
				}
			}
		}

        public void StopReelMessage(int key)
        {
                // Reel stop sounds play only outside free games.
                if (freespin <= 0 && !last)
                {
                    
                    // Reads the three cells of reel key and checks them for scatter 13. For
                    // example, key 2 with a scatter plays "2scatter".
                    var hasScatters = GameState.CurrentGame.ReelSymbols.GetRange(rowsNum * key, rowsNum).Where(x => x == 13).Count() > 0;
                    SoundManager.Instance.Play(hasScatters ? key.ToString() + "scatter" : "reel:stop");
                    // Reel 4 is the last of the five, so its stop also ends the spin loop sound.
                    if (key == 4)
                        SoundManager.Instance.Stop("reel:spin");
                }
        }

        public void WinSymbolsMessage(List<WMWinInfo> infoList)
        {
            LogUtil.D("[ReelDecor] infoList => " + (this.infoList == null ? 0 : this.infoList.Count));
            LogUtil.D("[ReelDecor] rewardInfo => " + rewardInfo);

            // An empty symbol list leaves the previous infoList and symbols unchanged.
            if (GameState.CurrentGame.ReelSymbols.Any())
            {
                this.infoList = infoList;
                symbols = GameState.CurrentGame.ReelSymbols;

                HideAllFrames(false);
            }
        }

        private void PlayWinAnimation(WMWinInfo info)
        {
            // Only the first |winLinesCount| reels of the line are animated. info.symbols maps
            // each reel of the line to a cell index.
            for (int i = 0; i < reelsNum; i++)
            {
                if (i < Mathf.Abs(info.winLinesCount))
                {
                    var reelIndex = info.symbols[i];
                    var symbol = symbols[reelIndex];
                    winningOverlay[reelIndex].PlayWinClip(symbol, freespin > 0 || last);
                    winningOverlay[reelIndex].Show();
                }
            }

            if (info.line == 0 && GameState.FreeGame.ScatterScore > 0)
            {
                for (int i = 0; i < symbols.Count; i++)
                {
                    if (symbols[i] == 13)
                    {
                        winningOverlay[i].PlayScatterClip(freespin > 0 || last);
                    }
                }
            }

        }

        private void ShowScore(double score)
        {
            // The top label shows the running total, while the info box and menu bar show the
            // given score.
            topTableLabel.text = StringUtil.FormatMoney(totalScore);
            infobox.text = string.Format(Localization.Get(creditsWonText), StringUtil.FormatMoney(score));
            CommonHelper.SlotMenuInfoBar.Win = score;
        }

        public void WinMessage(WMWinInfo info)
        {
            PlayWinAnimation(info);
            timerActive = true;
            winLinesInfo.Add(info);
            // Leaves currentInfoIndex on the line just shown, so Update's next tick moves to the
            // following line.
            currentInfoIndex += 1;
            ApplyWinInfo(info);
            totalScore += info.amount;

            ShowScore(info.amount);
			transparentBack.SetActive(true);

            // Picks a sound clip per line length, with a two-symbol win using the three-symbol
            // clip. For example, winLinesCount 2 plays "win3" and 4 plays "win4".
            var clipName = info.winLinesCount.ToString();
            if (info.winLinesCount == 2)
                clipName = "3";
            clipName = "win" + clipName;
            SoundManager.Instance.Play(clipName);
        }

        private void CalcFreeSpinCount()
        {
            var scatterCount = GameState.CurrentGame.ReelSymbols.Count(i => i == 13);
            // Three or more scatters anywhere add 15 spins, including scatters that land during
            // free spins.
            var add = scatterCount >= 3 ? 15 : 0;

            // first is set only when no free spins remained before this award.
            first = freespin == 0 && add > 0;

            freespin += add;
            freespinFullCount += add;

            // Handles a trigger on the final free spin. With freespin 1, SpinStartMessage makes it
            // 0 and sets last. Three scatters then make first true and freespin 15, and both flags
            // are cleared here so the free game simply continues.
            if (last && first)
            {
                last = first = false;
            }
        }

        /// <summary>
        /// Shows both tables and hides the centre one after 1.5 s. The free-reel music starts 1 s
        /// later.
        /// </summary>
        IEnumerator FirstFreeSpinAnimation()
        {
            topTable.SetActive(true);
            centerTable.SetActive(true);
            SoundManager.Instance.Play("freespin:start");
            yield return new WaitForSeconds(1.5f);
            centerTable.SetActive(false);
            yield return new WaitForSeconds(1f);
            SoundManager.Instance.Play("freespin:reel");
        }

        /// <summary>
        /// Shows the free-game total in bigWin for 3 s, then clears totalScore and
        /// freespinFullCount for the next free game.
        /// </summary>
        IEnumerator AnimateEndFreeGame()
        {
            Reset();
            SoundManager.Instance.Stop("freespin:reel");
            SoundManager.Instance.Play("freespin:end");
            bigWin.text = StringUtil.FormatMoney(totalScore);
            centerTableBlank.SetActive(true);
            yield return new WaitForSeconds(3f);
            centerTableBlank.SetActive(false);
            bigWin.text = string.Empty;
            topTable.SetActive(false);
            freespinFullCount = 0;
            totalScore = 0;
        }

        void SpinMessage()
        {
            Reset();
            // Free spins keep their "x of y" text.
            if (freespin <= 0 && !last)
            {
                infobox.text = Localization.Get(goodLuckText);
            }
            SoundManager.Instance.Stop("risk:wait");
            // The menu bar shows the running total, which is nonzero only in the middle of a free
            // game.
            CommonHelper.SlotMenuInfoBar.Win = totalScore;
        }

        /// <summary>
        /// Max bet refreshes the line placeholders without drawing line sprites, while LinesMessage
        /// also draws them.
        /// </summary>
        void MaxBetMessage()
        {
            StartCoroutine(ShowGameLines(false));
        }

        void LinesMessage(int delta)
        {
            StartCoroutine(ShowGameLines(true));
        }

        private IEnumerator ShowGameLines(bool showLines)
        {
            yield return new WaitForEndOfFrame();
            var count = GameState.CurrentGame.Lines;
            // linesPl is indexed up to lines.Length, so it must have at least as many entries as
            // lines.
            for (var i = 0; i < lines.Length; i++)
            {
                lines[i].enabled = i < count && showLines;
                linesPl[i].SetActive(i < count);
            }
        }

        void SpinStartMessage()
        {
            // Saved before the decrement so that ReturnFreeSpinValueBeforeDisconnect can undo it.
            oldFreespin = freespin;
            Reset();
            if (freespin > 0)
            {
                freespin--;
                // isLast
                if (freespin == 0)
                {
                    last = true;
                }
                // The spin number is the total awarded minus the spins remaining. With 15 awarded
                // and 14 left this shows 1 of 15, and the final spin shows 15 of 15.
                infobox.text = string.Format(Localization.Get(freespinOfText), freespinFullCount - freespin, freespinFullCount);
            }
            else
            {
                SoundManager.Instance.Play("reel:spin");
                infobox.text = Localization.Get(goodLuckText);
            }

            // Stars cover every cell during free spins, and SetIconMessage removes them one cell
            // at a time.
            if (freespin > 0 || last)
            {
                foreach (var item in winningOverlay)
                {
                    item.ShowStar();
                }
            }
        }

        void SetIconMessage(int index)
        {
            if (freespin > 0 || last)
            {
                // Flips the row within the reel. Index 3 (reel 1, row 0) maps to 5, while index 4
                // stays 4.
                int reelsId = index / rowsNum;
                int rowsId = 2 - index % rowsNum;
                index = reelsId * rowsNum + rowsId;
                winningOverlay[index].HideStar();
            }
        }

        private IEnumerator HideStars()
        {
            // Seven steps, one for each value of reel + row from 0 to 6 (that is, 4 + 2).
            var count = 4 + 1 + 2;
            for (int i = 0; i < count; i++)
            {
                var _inc = i % 2;
                var max = i / 2;
                // Each step hides the cells whose reel and row sum to i, using j first as the reel
                // and then as the row. Cells off the 5 x 3 grid are skipped, and a cell may be
                // hidden twice. For example, i = 1 hides reel 0 row 1 and reel 1 row 0.
                for (var j = 0; j <= max + _inc; j++)
                {
                    var reelsId = j;
                    var rowsId = i - j;
                    if (reelsId < reelsNum && rowsId < rowsNum)
                    {
                        winningOverlay[reelsId * rowsNum + rowsId].HideStar();
                    }
                    if (rowsId < reelsNum && reelsId < rowsNum)
                    {
                        winningOverlay[rowsId * rowsNum + reelsId].HideStar();
                    }
                }
                // A 0.25 s gap between diagonals makes the whole sweep last about 1.75 s.
                yield return new WaitForSeconds(0.25f);
            }
        }
        #endregion
        private void ApplyWinInfo(WMWinInfo info)
        {
            // Restarting the timer gives the newly shown line a full interval.
            time = 0;
            HideAllFrames(false);
            if (info.line > 0)
            {
                // Line numbers are 1-based indexes into frames and lines.
                var currentFrame = frames[info.line - 1];
                var symbolIndicies = info.symbols;
                currentLine = lines[info.line - 1];
                currentLine.enabled = true;
                for (int i = 0; i < reelsNum; i++)
                {
                    var isWinning = i < Mathf.Abs(info.winLinesCount);
                    if (isWinning)
                    {
						winningOverlay[symbolIndicies[i]].ShowFrame(currentFrame);
                    }
                }
            }
            else
            {
                // Scatter wins use frames[1] and frame every scatter cell.
                var currentFrame = frames[1];
                for (int i = 0; i < symbols.Count; i++)
                {
                    if (symbols[i] == 13)
                    {
						winningOverlay[i].ShowFrame(currentFrame);
                    }
                }
            }
        }

        /// <summary>
        /// With full set, icon animations also stop and the base sorting order is restored.
        /// Otherwise only frames and line sprites are removed.
        /// </summary>
        private void HideAllFrames(bool full = false)
        {
            if (currentLine != null)
            {
                currentLine.enabled = false;
                currentLine = null;
            }
            
            foreach (var item in lines)
            {
                item.enabled = false;
            }

            foreach (var item in winningOverlay)
            {
                if (full)
                {
                    item.Hide();
                }
                else
                {
                    item.HideFrame();
                }
            }
        }
    }
}
