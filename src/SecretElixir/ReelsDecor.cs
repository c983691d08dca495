/*
 * Shows the wins of a five-reel, three-row slot and runs its free-game cycle. WinMessage animates
 * each win's cells, adds its amount to totalScore and queues it, and Update cycles through the
 * queued wins once per second through ApplyWinInfo, which draws the line, frames and multiplier.
 * When the wins are done, ShowWinLinesCompletedMessage counts scatters to grant free spins, and
 * PostSpin then either clears totalScore or runs FreeSpin. A fresh free game swaps in wild sprites
 * and plays the multiplier reel's Special; after its final spin, the total is shown for three
 * seconds. SpinStartMessage counts free spins down and marks the final one, and Reset clears the
 * shown wins at each spin.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Sharky;

namespace SecretElixir
{
    using UnitySlot;

    public class ReelsDecor : MonoBehaviour
    {
        private const int SCATTER = 12;
        private const int REELS_NUM = 5;
        private const int ROWS_NUM = 3;

        [SerializeField]
        private GameObject[] linesPl;
        [SerializeField]
        private GameObject foreground;
        [SerializeField]
        private GameObject foreground_f;
        [SerializeField]
        private MultiplierReel lastReel;
        [SerializeField]
        private SpriteRenderer[] lines;
        [SerializeField]
        private Sprite[] frames;
        [SerializeField]
        private WinningIcon[] winningOverlay;

        [SerializeField]
        private LineScore lineScoreObject;
        [SerializeField]
        private GameObject transparentBack;

        /// <summary>
        /// Index in winLinesInfo of the win on display; it is -1 until the first WinMessage after
        /// Reset makes it 0.
        /// </summary>
        private int currentInfoIndex = -1;

        private bool timerActive = false;
        private List<WMWinInfo> winLinesInfo = new List<WMWinInfo>();

        /// <summary>
        /// time adds up frame time, and when it reaches timer (one second) Update shows the next
        /// win.
        /// </summary>
        private float time = 0f;
        private float timer = 1f;

        private CurrentSlotInfo slotInfo;
        List<int> symbols = new List<int>();
        private List<WMWinInfo> infoList;


        [SerializeField]
        private UILabel infobox;
        [SerializeField]
        private GameObject bigWinObject;
        [SerializeField]
        private UILabel bigWin;

        /// <summary>
        /// Free spins left. SpinStartMessage takes one before each spin, and CalcFreeSpinCount adds
        /// 12 for three or more scatters.
        /// </summary>
        private int freespin = 0;
        /// <summary>
        /// The count before the last decrement, which ReturnFreeSpinValueBeforeDisconnect puts
        /// back.
        /// </summary>
        private int oldFreespin = 0;
        /// <summary>
        /// Spins granted in the current free game, used for the spin counter text and cleared when
        /// the end animation finishes.
        /// </summary>
        private int freespinFullCount = 0;
        /// <summary>
        /// True when a grant arrives with no spins left, which starts a fresh free game.
        /// </summary>
        private bool first = false;
        /// <summary>
        /// Set when the final free spin starts, so PostSpin takes the free-game path once more to
        /// run the end animation.
        /// </summary>
        private bool last = false;
        /// <summary>
        /// Sum of win amounts, kept across free spins. It is cleared after the end animation or in
        /// PostSpin after a spin outside free games.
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
        private Sprite[] wildSprites;

        void Start()
        {
            // The object tagged SlotContainer must exist when Start runs.
            GameObject con = GameObject.FindGameObjectWithTag("SlotContainer");
            slotInfo = con.GetComponent<CurrentSlotInfo>();
            HideAllFrames(true);
            bigWinObject.SetActive(false);
        }

        private void SetWildIcon()
        {
            foreground.SetActive(false);
            foreground_f.SetActive(true);
            // Works on a 24-sprite copy so that slotInfo.icons stays unchanged for ResetSlotIcons;
            // slotInfo.icons needs at least 24 entries.
            Sprite[] icons = new Sprite[24];
            System.Array.Copy(slotInfo.icons, icons, 24);
            for (int i = 0; i < wildSprites.Length; i++)
            {
                // Each wild sprite replaces both entry i and entry i + 12, so wildSprites can hold
                // at most 12 sprites.
                icons[i] = icons[i + 12] = wildSprites[i];
            }           
                CommonHelper.SlotController.SlotReelsManager.FillIcons(icons);
         
        }

        private void ResetSlotIcons()
        {
            foreground.SetActive(true);
            foreground_f.SetActive(false);
          
                CommonHelper.SlotController.SlotReelsManager.FillIcons(slotInfo.icons);
                CommonHelper.SlotController.SlotReelsManager.RedrawReels();
                
          
        }

        public void StopReelMessage(int key)
        {
            // Checks the three cells of reel key, indices 3*key to 3*key+2. For key 2 these are 6,
            // 7 and 8, and any scatter among them plays "scatter:2" instead of "reel:stop".
            bool hasScatter = GameState.CurrentGame.ReelSymbols.GetRange(3 * key, 3).Count(x => x == SCATTER) > 0;
            SoundManager.Instance.Play(hasScatter ? "scatter:" + key.ToString() : "reel:stop");
        }

       

        void SpinMessage()
        {
            // Clears the previous spin's wins. The good-luck text is skipped during free games, so
            // their spin counter stays visible.
            Reset();
            if (freespin <= 0 && !last)
            {
                infobox.text = Localization.Get(goodLuckText);
            }
            SoundManager.Instance.Stop("risk:wait");
            // The win bar shows totalScore, which still holds free-game winnings at this point.
            CommonHelper.SlotMenuInfoBar.Win = totalScore;
        }

        void MaxBetMessage()
        {
            StartCoroutine(ShowGameLines(false));
        }

        void LinesMessage(int delta)
        {
            StartCoroutine(ShowGameLines(true));
        }

        IEnumerator ShowGameLines(bool showLines)
        {
            yield return new WaitForEndOfFrame();

            int count = GameState.CurrentGame.Lines;
            for (int i = 0; i < lines.Length; i++)
            {
                // Line sprites show only for active lines, and only when the line count changed;
                // max bet hides them but keeps the line markers. linesPl needs as many entries as
                // lines.
                lines[i].enabled = i < count && showLines;
                linesPl[i].SetActive(i < count);
            }
        }

        public void WinSymbolsMessage(List<WMWinInfo> infoList)
        {
            // Logs the size of the previous list, before it is replaced.
            LogUtil.D("[ReelDecor] infoList => " + (this.infoList == null ? 0 : this.infoList.Count));

            this.infoList = infoList;
            symbols = GameState.CurrentGame.ReelSymbols;
            HideAllFrames();
        }

        private void PlayWinAnimation(WMWinInfo info)
        {
            // Walks positions 3 down to 0 and skips those at or beyond the absolute win count; a
            // count of 3 animates positions 2, 1 and 0. Position 4 gets its bottle clip in
            // ApplyWinInfo.
            for(int i = 3; i >= 0; i--)
            {
                if (i >= Mathf.Abs(info.winLinesCount))
                {
                    continue;
                }

                int symbolIndex = info.symbols[i];
                int winnerSymbol = GameState.CurrentGame.ReelSymbols[symbolIndex];

                // During free games, including the last spin, cells play the free-game clip;
                // otherwise they play the win clip.
                if (freespin > 0 || last)
                {
                    winningOverlay[symbolIndex].PlayFreeGameClip(winnerSymbol);
                }
                else
                {
                    winningOverlay[symbolIndex].PlayWinClip(winnerSymbol);
                }
                winningOverlay[symbolIndex].Show();
            }
            
            if (info.line == 0 && GameState.FreeGame.ScatterScore > 0)
            {
                for (int i = 0; i < GameState.CurrentGame.ReelSymbols.Count; i++)
                {
                    if (GameState.CurrentGame.ReelSymbols[i] == SCATTER)
                    {
                        winningOverlay[i].PlayWinClip(GameState.CurrentGame.ReelSymbols[i]);
                    }
                }
            }
        }

        public void WinMessage(WMWinInfo info)
        {
            PlayWinAnimation(info);

            if (info.line != 0)
            {
                string soundName = info.winLinesCount.ToString();
                soundName = "win:" + soundName;
                SoundManager.Instance.Play(soundName);
            }
            timerActive = true;
            winLinesInfo.Add(info);
            // Goes from -1 to 0 on the first win after Reset.
            ++currentInfoIndex;

            double amount = info.amount;
            totalScore += amount;
            infobox.text = string.Format(Localization.Get(creditsWonText), StringUtil.FormatMoney(amount, false));
            CommonHelper.SlotMenuInfoBar.Win = totalScore;

           ApplyWinInfo(info);            

            // The transparent backing stays on until Reset.
            transparentBack.SetActive(true);

        }

        void Update()
        {
            int size = winLinesInfo.Count;
            if (size > 0)
            {
                time += Time.deltaTime;

                if (time >= timer)
                {
                    time = 0;
                    // With no reel symbols nothing is drawn, and because time is already reset,
                    // the next attempt waits a full interval.
                    if (GameState.CurrentGame.ReelSymbols.Count == 0)
                    {
                        return;
                    }
                    ++currentInfoIndex;
                    // Shows the wins in turn and wraps around, so three wins run 0, 1, 2, 0.
                    currentInfoIndex = currentInfoIndex % size;

                    ApplyWinInfo(winLinesInfo[currentInfoIndex]);
                }
            }
        }

        private void CalcFreeSpinCount()
        {
            int count = GameState.CurrentGame.ReelSymbols.Count(i => i == SCATTER);
            // Three or more scatters anywhere grant 12 spins, and fewer grant none. With freespin
            // 0 and four scatters, freespin becomes 12 and first is true; a retrigger with spins
            // left leaves first false.
            int cnt = count >= 3 ? 12 : 0;
            first = freespin == 0 && cnt > 0;
            freespin += cnt;
            freespinFullCount += cnt;
            // If the final spin retriggers, both flags clear, so the game continues with neither a
            // start nor an end animation.
            if (last && first)
            {
                last = first = false;
            }
        }

        private IEnumerator FirstFreeSpinAnimation()
        {
            SoundManager.Instance.Play("freegame:start");
            SetWildIcon();
            Coroutine spec = StartCoroutine(lastReel.Special());
            // The free-game music starts only after the multiplier reel's Special has finished.
            yield return spec;
            SoundManager.Instance.Play("freegame:music");
        }

        private IEnumerator AnimateEndFreeGame()
        {
            SoundManager.Instance.Stop("freegame:music");
            SoundManager.Instance.Play("freegame:end");
            ResetSlotIcons();
            Reset();
            bigWinObject.SetActive(true);
            bigWin.text = StringUtil.FormatMoney(totalScore, false);
            // The total stays on screen for three seconds before it and the grant count are
            // cleared.
            yield return new WaitForSeconds(3);
            bigWin.text = string.Empty;
            bigWinObject.SetActive(false);
            freespinFullCount = 0;
            totalScore = 0;
        }


        private IEnumerator FreeSpin()
        {
            // A fresh free game gets the start animation, and the spin after its final spin gets
            // the end animation; a one-second pause follows either way.
            if (first && !last)
            {
                Coroutine firstFreeSpinAnimation = StartCoroutine(FirstFreeSpinAnimation());
                yield return firstFreeSpinAnimation;
            }
            else if (last)
            {
                // Clears last before the end animation, so it runs only once.
                last = false;
                Coroutine animateEndFreeGame = StartCoroutine(AnimateEndFreeGame());
                yield return animateEndFreeGame;
            }
            yield return new WaitForSeconds(1f);

        }
        
        void OnEnable()
        {          
                Reset();
                infobox.text = Localization.Get(goodLuckText);
                StartCoroutine(PostEnable());
                SoundManager.Instance.Stop("risk:wait");
            
        }

        IEnumerator PostEnable()
        {
            // The line count is read only after two frame ends.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            int linesCount = GameState.CurrentGame.Lines;
            for (int i = 0; i < lines.Length; i++)
            {            
                linesPl[i].SetActive(i < linesCount);
            }
        }

        private void Reset()
        {
	        LogUtil.D("[ReelsDecor] Reset, timer active => " + timerActive);
            lineScoreObject.gameObject.SetActive(false);

            timerActive = false;
            // Returns to -1 so that the next WinMessage shows index 0.
            currentInfoIndex = -1;

            winLinesInfo = new List<WMWinInfo>();
            HideAllFrames(true);

            transparentBack.SetActive(false);
        }

        void SpinStartMessage()
        {
            // Keeps the count from before this spin's decrement, for
            // ReturnFreeSpinValueBeforeDisconnect.
            oldFreespin = freespin;
            Reset();
            if (freespin > 0)
            {
                --freespin;
                // Reaching zero marks this as the final free spin.
                if (freespin == 0)
                {
                    last = true;
                }
                // Shows spins used against spins granted: with 12 granted and 11 left after the
                // decrement, this is 1 of 12.
                infobox.text = string.Format(Localization.Get(freespinOfText), freespinFullCount - freespin, freespinFullCount);
            }
            else
            {
                infobox.text = Localization.Get(goodLuckText);
            }
        }

        public void ShowWinLinesCompletedMessage()
        {
            CalcFreeSpinCount();
            StartCoroutine(PostSpin());
        }

        public void ReturnFreeSpinValueBeforeDisconnect()
        {
            freespin = oldFreespin;
        }

        private IEnumerator PostSpin()
        {

        
            // IsDone stays false until this coroutine ends, including any free-game animation.
            GameState.CurrentGame.IsDone = false;
            if (GameState.CurrentGame.WinLinesLength.Count > 0 || GameState.FreeGame.ScatterScore > 0)
            {
                // Pauses one second only when there was a line win or a scatter win.
                yield return new WaitForSeconds(1);
            }

            if (totalScore > 0)
            {
                infobox.text = string.Format(Localization.Get(creditsWonText), StringUtil.FormatMoney(totalScore, false));
            }

            // In a free game, including the spin that set last, the cycling display stops and
            // totalScore is kept. Otherwise totalScore resets to zero.
            if (freespin > 0 || last)
            {
                HideAllFrames(true);
                winLinesInfo.Clear();
                CommonHelper.SlotController.SlotLinesManager.ResetState();
                // Writes totalScore to the win bar again after the frame ends.
                StartCoroutine(OverrideInfoBar());
                Coroutine spin = StartCoroutine(FreeSpin());
                yield return spin;
            }
            else
            {
                totalScore = 0;
                if (GameState.CurrentGame.WinLines.Count == 0)
                {
                    infobox.text = Localization.Get(placeYourBetText);
                }
            }
            GameState.CurrentGame.IsDone = true;
        }

        private IEnumerator OverrideInfoBar()
        {
            yield return new WaitForEndOfFrame();
            CommonHelper.SlotMenuInfoBar.Win = totalScore;
        }

        private void ApplyWinInfo(WMWinInfo info)
        {
            // Resets the timer so that each shown win stays a full interval.
            time = 0;
            HideAllFrames();

            if (info.line > 0)
            {
                // Line numbers start at 1, so line n uses frames[n - 1] and lines[n - 1].
                Sprite frame = frames[info.line - 1];
                int[] winLines = info.symbols;


                currentLine = lines[info.line - 1];
                currentLine.enabled = true;
                if(!lineScoreObject.gameObject.activeSelf)
                { 
                    lineScoreObject.gameObject.SetActive(true);
                }

                // Places the line score at the line's first cell.
                lineScoreObject.Set(frame, StringUtil.FormatMoney(info.amount, false), winningOverlay[winLines[0]].transform);
                
                // Position 4 of the line is on the multiplier reel. Unless its symbol is 1, that
                // cell plays the bottle clip and each framed cell of the line gets the multiplier
                // sprite from GetIcon.
                int i = info.symbols[4];
                int winFreeSymbol = GameState.CurrentGame.ReelSymbols[i];

                Sprite rez = null;
                if (winFreeSymbol != 1)
                {
                    winningOverlay[i].PlayBottleClip(winFreeSymbol);
                    rez = lastReel.GetIcon(winFreeSymbol);
                    winningOverlay[i].ShowFrame(frame);
                }

                for (int j = 0; j < REELS_NUM; j++)
                {
                    // Frames at most the first |winLinesCount| cells, so a count of 3 frames
                    // symbols[0] to symbols[2].
                    if (j >= Mathf.Abs(info.winLinesCount))
                    {
                        break;
                    }
                    winningOverlay[winLines[j]].ShowFrame(frame);

                    if (rez != null)
                    {
                        winningOverlay[winLines[j]].ShowMultiplier(rez);
                    }
                }
            }
            else
            {
                lineScoreObject.gameObject.SetActive(false);
                Sprite frame = frames[1];
                for (int i = 0; i < symbols.Count; i++)
                {
                    if (symbols[i] == SCATTER)
                    {
                        winningOverlay[i].ShowFrame(frame);
                    }
                }
            }

        }

        private void HideAllFrames(bool full = false)
        {
            // With full set, the line score is also hidden and each overlay is fully hidden, which
            // stops its clip; otherwise only frames and multipliers are cleared.
            currentLine = null;
            if (full)
            {
                lineScoreObject.gameObject.SetActive(false);
            }
            foreach (SpriteRenderer sr in lines)
            {
                sr.enabled = false;
            }

            foreach (WinningIcon obj in winningOverlay)
            {
                if (full)
                {
                    obj.Hide();
                }
                else
                {
                    obj.HideFrame();
                }
            }
        }
    }
}
