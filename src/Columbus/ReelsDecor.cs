/*
 * Drives the reel area's presentation: info-box text, payline sprites, per-cell win overlays, reel
 * sounds and the free-spin sequence. During a spin, SpinStartMessage counts down free spins and
 * resets the visuals, and WinSymbolsMessage takes a snapshot of the grid. Each WinMessage animates
 * one win and appends it to winLinesInfo, which Update then cycles through once per timer
 * interval, and ShowWinLinesCompletedMessage awards free spins and starts PostSpin. The fields
 * freespin, freespinFullCount, first, last and totalScore carry a free-spin session from one spin
 * to the next, and GameState.CurrentGame.IsDone is false while PostSpin runs. ReelSymbols and
 * winningOverlay share one cell index, with three consecutive entries per reel.
 */
namespace Columbus 
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnitySlot;

    public class ReelsDecor : MonoBehaviour
    {
        /// <summary>
        /// Per-line objects switched on for the first Lines entries; ShowGameLines indexes them in
        /// step with lines, so this array needs at least as many entries.
        /// </summary>
        [SerializeField]
        private GameObject[] linesPl;

        // Line currently being drawn
        private SpriteRenderer currentLine;

        /// <summary>
        /// Payline sprites indexed by line number minus one; ApplyWinInfo lights one through
        /// currentLine, while ShowGameLines can light the first Lines of them.
        /// </summary>
        [SerializeField]
        private SpriteRenderer[] lines;

        /// <summary>
        /// Frame sprites indexed by line number minus one; frames[1] also frames cells holding
        /// symbols 10 to 12 on a non-line win.
        /// </summary>
        [SerializeField]
        private Sprite[] frames;

        /// <summary>
        /// One overlay per grid cell, indexed like ReelSymbols.
        /// </summary>
        [SerializeField]
        private WinningIcon[] winningOverlay;

        private const int reelsNum = 5;
        
        private const int rowsNum = 3;

        /// <summary>
        /// Three sprites that SetWildIcon puts in place of icons 9, 10 and 11 for free spins.
        /// </summary>
        [SerializeField]
        private Sprite[] wildSprites;


        private bool timerActive;
        
        /// <summary>
        /// Seconds since the shown win was applied; ApplyWinInfo zeroes it so that each win stays
        /// up for a full timer period.
        /// </summary>
        private float time;
        
        // Index of current win line to show
        private int currentInfoIndex = -1;
        
        // Win lines data
        private List<WMWinInfo> winLinesInfo = new List<WMWinInfo>();
        
        // Main slot container with icons and back textures
        private CurrentSlotInfo slotInfo;
        
        // Info box with labels
        [SerializeField]
        private UILabel infobox;
        
        [SerializeField]
        private GameObject topObject;
        
        [SerializeField]
        private GameObject centerInfoObject;
        
        [SerializeField]
        private GameObject centerInfoTextObject;

        [SerializeField]
        private GameObject centerWinTextObject;

        [SerializeField]
        private UILabel bigWin;


        /// <summary>
        /// Free spins still to play; SpinStartMessage takes one off before each free spin and
        /// CalcFreeSpinCount adds new awards.
        /// </summary>
        private int freespin;
        /// <summary>
        /// Holds freespin as it was before the latest SpinStartMessage decrement;
        /// ReturnFreeSpinValueBeforeDisconnect copies it back.
        /// </summary>
        private int oldFreespin; //for resolving situation when disconnect was caused
        /// <summary>
        /// Total free spins awarded in the current session, retriggers included; it is the
        /// denominator of the spin counter text and is cleared when the session ends.
        /// </summary>
        private int freespinFullCount;
        /// <summary>
        /// True only for the spin whose award opens a session from zero remaining, so that FreeSpin
        /// plays the intro.
        /// </summary>
        private bool first;
        /// <summary>
        /// Set when the final free spin starts; it keeps free-spin clips and post-spin handling
        /// active for that spin until FreeSpin plays the ending.
        /// </summary>
        private bool last;

        // Animation time when showing win lines results
        private float timer = 1f;
        
        // Wins sum amount
        private double totalScore;
        
        /// <summary>
        /// Localization key; the other text fields are keys too, with creditsWonText formatted with
        /// an amount as {0} and freespinOfText with the current spin and the total as {0} and {1}.
        /// </summary>
        [SerializeField]
        private string goodLuckText;

        [SerializeField]
        private string creditsWonText;

        [SerializeField]
        private string placeYourBetText;

        [SerializeField]
        private string freespinOfText;


        /// <summary>
        /// Backdrop shown while wins are displayed and hidden by Reset.
        /// </summary>
        [SerializeField]
        private GameObject transparentBack;


        // reels state
        private List<int> symbols = new List<int>();
        /// <summary>
        /// Win list stored by WinSymbolsMessage; PlayWinAnimation and CloseFreeSpinMessage set it
        /// back to null.
        /// </summary>
        private List<WMWinInfo> infoList;
        private RewardInfo rewardInfo = new RewardInfo();

        /// <summary>
        /// Ends a free-spin session outright: it clears counters, coroutines, pending Invoke calls,
        /// overlays and banners, restores the normal icons and marks the game done.
        /// </summary>
        private void CloseFreeSpinMessage()
        {
            infobox.text = Localization.Get(this.goodLuckText);
            freespin = 0;
            first = false;
            last = false;
            CommonHelper.SlotMenuInfoBar.Win = 0;
            StopAllCoroutines();
            CancelInvoke();
            HideAllFrames(true);
            infoList = null;
            currentInfoIndex = -1;
            winLinesInfo = new List<WMWinInfo>();
            timerActive = false;
            time = 0;
            totalScore = 0d;
            transparentBack.SetActive(false);
            // set normal reel symbols
            CommonHelper.SlotController.SlotReelsManager.FillIcons(slotInfo.icons);
            // The redraw reads GameState's ReelSymbols, so the grid snapshot taken in
            // WinSymbolsMessage is swapped in for a single redraw before the original list
            // reference is put back.
            var currentRefSymbols = GameState.CurrentGame.ReelSymbols;
            // temporarily set symbols to enable redrawing reels
            GameState.CurrentGame.ReelSymbols = this.symbols;
            CommonHelper.SlotController.SlotReelsManager.RedrawReels();
            // set the same reference as .ReelSymbols -> save memory
            GameState.CurrentGame.ReelSymbols = currentRefSymbols;
            topObject.SetActive(false);
            centerInfoObject.SetActive(false);
            centerInfoTextObject.SetActive(false);
            centerWinTextObject.SetActive(false);
            this.bigWin.text = string.Empty;
            freespinFullCount = 0;
            this.symbols = new List<int>();
            GameState.CurrentGame.IsDone = true;
        }

        /// <summary>
        /// slotInfo supplies the base icon set that SetWildIcon copies and that
        /// CloseFreeSpinMessage and AnimateEndFreeGame restore.
        /// </summary>
        private void Start()
        {
            var slotInfoObject = GameObject.FindGameObjectWithTag("SlotContainer");
            slotInfo = slotInfoObject.GetComponent<CurrentSlotInfo>();
            HideAllFrames(true);
        }

        private void SpinMessage()
        {
            Reset();
            // Leaves the free-spin counter text in place while spins remain or the final one is
            // flagged.
            if (freespin <= 0 && !last)
            {
                infobox.text = Localization.Get(this.goodLuckText);
            }
            SoundManager.Instance.Stop("risk:wait");
            // reset winning sum
            CommonHelper.SlotMenuInfoBar.Win = this.totalScore;
        }

        /// <summary>
        /// Plays "scatter:key" only if reel key and every second reel before it show one of symbols
        /// 10 to 12; otherwise it plays the normal stop sound. For example, key 4 checks reels 4, 2
        /// and 0, and key 3 checks reels 3 and 1.
        /// </summary>
        public void StopReelMessage(int key)
        {
            bool isScatterFinished = true;
            // The loop stops at the first checked reel that has none of these symbols.
            for (var i = key; isScatterFinished && i >= 0; i -= 2)
            {
                // GetRange(3 * i, 3) takes reel i's three cells.
                isScatterFinished = GameState.CurrentGame.ReelSymbols.GetRange(3 * i, 3)
                    .Any( x => x > 9 && x < 13 );
            }

            string soundId = "reel:stop";
            if (isScatterFinished)
            {
                soundId = "scatter:" + key;
            }
            SoundManager.Instance.Play(soundId);
        }

        private void MaxBetMessage()
        {
            // Passing false makes only the linesPl objects follow the line count, while every
            // payline sprite stays off.
            StartCoroutine(this.ShowGameLines(false));
        }

        private void LinesMessage(int delta)
        {
            StartCoroutine(this.ShowGameLines(true));
        }

        /// <summary>
        /// Waits for the end of the frame before reading Lines; line i is then on when i &lt;
        /// Lines, and its sprite is lit only when showLines is true.
        /// </summary>
        private IEnumerator ShowGameLines(bool showLines)
        {
            yield return new WaitForEndOfFrame();
            int count = GameState.CurrentGame.Lines;
            for (int i = 0; i < this.lines.Length; ++i)
            {
                this.lines[i].enabled = i < count && showLines;
                this.linesPl[i].SetActive(i < count);
            }
        }

        /// <summary>
        /// Builds a separate 12-icon copy of the base set with entries 9 to 11 replaced by the wild
        /// sprites, so slotInfo.icons stays intact for the later restore.
        /// </summary>
        private void SetWildIcon()
        {
            Sprite[] icons = new Sprite[12];
            System.Array.Copy(slotInfo.icons, icons, 12);
            icons[9] = wildSprites[0];
            icons[10] = wildSprites[1];
            icons[11] = wildSprites[2];

            CommonHelper.SlotController.SlotReelsManager.FillIcons(icons);
        }


        /// <summary>
        /// Takes a snapshot of the grid into symbols for CloseFreeSpinMessage's redraw;
        /// HideAllFrames(false) removes frames without stopping the overlay clips.
        /// </summary>
        public void WinSymbolsMessage(List<WMWinInfo> infoList)
        {
            LogUtil.D("[ReelDecor] infoList => " + (this.infoList?.Count ?? 0));
            LogUtil.D("[ReelDecor] rewardInfo => " + this.rewardInfo);
            HideAllFrames(false);
            this.infoList = infoList;
            this.symbols.Clear();
            this.symbols.AddRange(GameState.CurrentGame.ReelSymbols);
        }

        // Begin symbol animation on win
        private void PlayWinAnimation(WMWinInfo info)
        {
            // Only the first Abs(winLinesCount) cell indexes in info.symbols belong to the win;
            // for example, a count of 3 animates the cells at symbols[0] to symbols[2].
            for (int i = 0; i < 5; ++i)
            {
                if (i < Mathf.Abs(info.winLinesCount))
                {
                    var key = info.symbols[i];    
                    var symbol = GameState.CurrentGame.ReelSymbols[key];
                    winningOverlay[key].PlayWinClip(symbol, this.freespin > 0 || last);
                    winningOverlay[key].Show();
                }
            }

            // symbol reel reward
            if (info.winLinesCount == 0 && GameState.FreeGame.ScatterScore > 0)
            {
                // A win with zero line length and a positive scatter score animates every cell
                // holding 10 to 12, without calling Show on those overlays.
                for (int i = 0; i != GameState.CurrentGame.ReelSymbols.Count; ++i)
                {
                    int symbol = GameState.CurrentGame.ReelSymbols[i];
                    if (symbol > 9 && symbol < 13)
                    {
                        winningOverlay[i].PlayWinClip(symbol, freespin > 0 || last);
                    }
                }
            }
            infoList = null;
        }

        /// <summary>
        /// Appends the win so that Update keeps cycling it; currentInfoIndex is -1 after Reset, so
        /// the increment makes it the index of the win just added, for example 0 for the first.
        /// </summary>
        public void WinMessage(WMWinInfo info)
        {
            PlayWinAnimation(info);
            timerActive = true;
            transparentBack.SetActive(true);
            winLinesInfo.Add(info);

            currentInfoIndex++;
            if (info.amount > 0)
            {
                // totalScore adds up every win of the spin and keeps growing through a free-spin
                // session, because only PostSpin's ordinary branch, AnimateEndFreeGame and
                // CloseFreeSpinMessage reset it.
                totalScore += info.amount;
                infobox.text = string.Format(Localization.Get(creditsWonText), StringUtil.FormatMoney(info.amount));
                CommonHelper.SlotMenuInfoBar.Win = this.totalScore;
            }

            ApplyWinInfo(info);
            // play win sound
            SoundManager.Instance.Play("win:" + info.winLinesCount);
        }

        /// <summary>
        /// Once any win has been added, switches the displayed win every timer seconds (1 by
        /// default); with three wins and index 2 shown, the next tick wraps to index 0.
        /// </summary>
        private void Update()
        {
            var winLinesCount = winLinesInfo.Count;
            if (winLinesCount > 0)
            {
                this.time += Time.deltaTime;
                if (this.time >= this.timer)
                {
                    this.time = 0;
                    currentInfoIndex++;
                    currentInfoIndex = currentInfoIndex % winLinesCount;
                    ApplyWinInfo(winLinesInfo[currentInfoIndex]);
                }
            }
        }


        /// <summary>
        /// Three or more cells holding symbols 10 to 12 anywhere on the grid award 10 free spins.
        /// For example, 0 remaining and 3 hits give freespin 10, a full count of 10 and first true.
        /// A hit during the last spin sets first while last is still set, so both are cleared and
        /// the session simply goes on.
        /// </summary>
        private void CalcFreeSpinCount()
        {
            var scatterCount = GameState.CurrentGame.ReelSymbols.Count( x => x > 9 && x < 13 );
            var newFreeSpinCount = scatterCount >= 3 ? 10 : 0;
            first = freespin == 0 && newFreeSpinCount > 0;
            freespin += newFreeSpinCount;
            freespinFullCount += newFreeSpinCount;
            if (last && first)
            {
                last = first = false;
            }
        }

        /// <summary>
        /// Swaps in the wild icons and shows the intro banner for 2.5 s, then the top banner, and
        /// returns after another 2 s.
        /// </summary>
        private IEnumerator FirstFreeSpinAnimation()
        {
            SoundManager.Instance.Play("freespin:start");
            SetWildIcon();
            this.centerInfoTextObject.SetActive(true);
            this.centerWinTextObject.SetActive(false);
            this.centerInfoObject.SetActive(true);
            yield return new WaitForSeconds(2.5f);
            this.centerInfoObject.SetActive(false);
            this.topObject.SetActive(true);
            yield return new WaitForSeconds(2.0f);
        }

        /// <summary>
        /// Restores the base icons and shows totalScore as the big win for 3 s, then clears the
        /// banners, big-win text, totalScore and freespinFullCount, which ends the session.
        /// </summary>
        private IEnumerator AnimateEndFreeGame()
        {
            SoundManager.Instance.Play("freespin:end");
            CommonHelper.SlotController.SlotReelsManager.FillIcons(slotInfo.icons);
            CommonHelper.SlotController.SlotReelsManager.RedrawReels();
            Reset();
            this.bigWin.text = StringUtil.FormatMoney(totalScore);
            this.centerInfoTextObject.SetActive(false);
            this.centerInfoObject.SetActive(true);
            this.centerWinTextObject.SetActive(true);
            yield return new WaitForSeconds(3.0f);
            this.topObject.SetActive(false);
            this.centerInfoObject.SetActive(false);

            this.bigWin.text = string.Empty;
            freespinFullCount = 0;
            this.totalScore = 0d;
        }

        /// <summary>
        /// Runs the intro on a session's first spin, or the ending when last is set, clearing last
        /// before the ending starts; in every case it finishes with a 1 s pause.
        /// </summary>
        private IEnumerator FreeSpin()
        {
            if (first && !last)
            {
                var firstFreeSpinAnimation = StartCoroutine(FirstFreeSpinAnimation());
                yield return firstFreeSpinAnimation;
            }
            else
            {
                bool currentLast = this.last;
                if (currentLast)
                {
                    this.last = false;
                }
                if (currentLast)
                {
                    var animateEndFreeGame = StartCoroutine(AnimateEndFreeGame());
                    yield return animateEndFreeGame;
                }
            }
            
            yield return new WaitForSeconds(1f);
        }

        /// <summary>
        /// Puts back the idle text and reset visuals each time the component is enabled.
        /// </summary>
        private void OnEnable()
        {
            Reset();
            infobox.text = Localization.Get(this.goodLuckText);
            StartCoroutine(this.PostEnable());
            SoundManager.Instance.Stop("risk:wait");
        }

        /// <summary>
        /// Reads Lines only after two end-of-frame waits, then shows linesPl for the active lines.
        /// </summary>
        private IEnumerator PostEnable()
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            int linesCount = GameState.CurrentGame.Lines;
            for (int i = 0; i != linesPl.Length; ++i)
            {
                linesPl[i].SetActive(i < linesCount);
            }
        }

        /// <summary>
        /// Clears the win cycle (index back to -1 and a new empty list) and all overlays; free-spin
        /// counters and totalScore are left untouched.
        /// </summary>
        private void Reset()
        {
            LogUtil.D("[ReelsDecor] Reset, timer active => " + timerActive);
            timerActive = false;
            currentInfoIndex = -1;
            winLinesInfo = new List<WMWinInfo>();
            HideAllFrames(true);
            transparentBack.SetActive(false);
        }

        /// <summary>
        /// For example, with 10 awarded, freespin goes from 10 to 9 and the text shows 1 of 10; the
        /// tenth spin takes it to 0, sets last and shows 10 of 10.
        /// </summary>
        private void SpinStartMessage()
        {
            oldFreespin = freespin;
            Reset();
            
            if (freespin > 0)
            {
                freespin--;
                if (freespin == 0)
                {
                    last = true;
                }
                infobox.text = string.Format(Localization.Get(this.freespinOfText), freespinFullCount - freespin, freespinFullCount);
            } 
            else
            {
                infobox.text = Localization.Get(this.goodLuckText);
            }
        }

        /// <summary>
        /// Shows the accumulated amount, then awards free spins before PostSpin starts, so that
        /// PostSpin sees the updated count.
        /// </summary>
        public void ShowWinLinesCompletedMessage()
        {
            if (this.totalScore > 0)
            {
                infobox.text = string.Format(Localization.Get(this.creditsWonText), StringUtil.FormatMoney(totalScore));
            }
            CalcFreeSpinCount();
            StartCoroutine(this.PostSpin());
        }

        /// <summary>
        /// Undoes the decrement made by the latest SpinStartMessage.
        /// </summary>
        public void ReturnFreeSpinValueBeforeDisconnect()
        {
            freespin = oldFreespin;
        }

        /// <summary>
        /// IsDone stays false until the free-spin animation or the ordinary wrap-up finishes; the 1
        /// s pause keeps wins visible whenever a line or scatter paid.
        /// </summary>
        private IEnumerator PostSpin()
        {
            GameState.CurrentGame.IsDone = false;
            if (GameState.CurrentGame.WinLinesLength.Count > 0 || GameState.FreeGame.ScatterScore > 0)
            {
                yield return new WaitForSeconds(1f);
            }
            // Free-spin path: drops the win cycle and line state so that nothing rotates during
            // the banners, and OverrideInfoBar pushes totalScore to the info bar at the end of the
            // frame.
            if (freespin > 0 || last)
            {
                this.HideAllFrames(true);
                this.winLinesInfo.Clear();
                CommonHelper.SlotController.SlotLinesManager.ResetState();
                StartCoroutine (OverrideInfoBar());
                var spin = StartCoroutine(FreeSpin()); // start animation
                yield return spin;
            } 
            else 
            {
                // Ordinary spin: the score is cleared here, and the place-your-bet text appears
                // only when no line won.
                totalScore = 0;
                if (GameState.CurrentGame.WinLines.Count == 0)
                {
                    infobox.text = Localization.Get(this.placeYourBetText);
                }
            }
            GameState.CurrentGame.IsDone = true;
        }

        private IEnumerator OverrideInfoBar()
        {
            yield return new WaitForEndOfFrame();
            // reset winning sum
            CommonHelper.SlotMenuInfoBar.Win = this.totalScore;
        }

        private void ApplyWinInfo(WMWinInfo info)
        {
            this.time = 0;
            HideAllFrames(false);
            if (info.line > 0)
            {
                var frame = this.frames[info.line - 1];
                var symbols = info.symbols;
                currentLine = this.lines[info.line - 1];
                currentLine.enabled = true;
                for (int i = 0; i < reelsNum; ++i)
                {
                    if (i < Mathf.Abs(info.winLinesCount))
                    {
                        winningOverlay[symbols[i]].ShowFrame(frame);
                    }
                }
            }
            else
            {
                var winningFrame = this.frames[1];
                for (int i = 0; i != GameState.CurrentGame.ReelSymbols.Count; ++i)
                {
                    var symbol = GameState.CurrentGame.ReelSymbols[i];
                    if (symbol == 10 || symbol == 11 || symbol == 12)
                    {
                        winningOverlay[i].ShowFrame(winningFrame);
                    }
                }
            }
        }

        /// <summary>
        /// full = true also stops each overlay's animation and returns it to idle layering through
        /// Hide, while false only removes frames; all payline sprites go off in both cases.
        /// </summary>
        private void HideAllFrames(bool full = false)
        {
            if (currentLine != null)
            {
                currentLine.enabled = false;
                currentLine = null;
            }
            foreach (var t in lines)
            {
                t.enabled = false;
            }
            foreach (var t in winningOverlay)
            {
                if (full)
                {
                    t.Hide();
                }
                else
                {
                    t.HideFrame();
                }
            }
        }
    }
}
