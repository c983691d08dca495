/*
 * Drives the Book Of Ra reel overlays, info text and free-game presentation around each spin.
 * SpinStartMessage counts free spins down. WinSymbolsMessage snapshots the reel symbols. Each
 * WinMessage animates one win and queues it, and Update cycles the queued wins once per second.
 * ShowWinLinesCompletedMessage awards free spins and runs PostSpin, which in a free game hands
 * control to FreeSpin: the book intro on the awarding spin, otherwise expanding wild reels, paying
 * lines and showing the total on the final spin. The fields freespin, first, last, wildSymbol and
 * totalScore carry state between spins; CloseFreeSpinMessage clears all of it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnitySlot;
using System.Linq;

namespace BookOfRa
{
    /// <summary>
    /// Represents class responsible for Book Of Ra's Reel decoration
    /// </summary>
    public class ReelsDecor : MonoBehaviour {

        /// <summary>
        /// Payout table used for the book label text and for the minimum number of reels the wild
        /// symbol must cover before its reels expand.
        /// </summary>
        private RewardInfo rewardInfo = new RewardInfo();
        
        #region Inspector fields

        [SerializeField]
        private GameObject[] linesPl;

        [SerializeField]
        private GameObject bookBack;

        [SerializeField]
        private GameObject bookBackAfterSpin;

        [SerializeField]
        private Animator book;

        [SerializeField]
        private SpriteRenderer bookIco;

        [SerializeField]
        private List<Sprite> bookIcons;

        [SerializeField]
        private UILabel bookLabel;

        /// <summary>
        /// Index into winLinesInfo of the win shown now; -1 means none, so the first WinMessage
        /// moves it to 0.
        /// </summary>
        private int currentInfoIndex = -1;

        /// <summary>
        /// Line renderer enabled by the latest ApplyWinInfo or AnimateFreeLines, kept so
        /// HideAllFrames can switch it off.
        /// </summary>
        private SpriteRenderer currentLine;

        [SerializeField]
        private SpriteRenderer[] lines;

        [SerializeField]
        private Sprite[] frames;

        [SerializeField]
        private Sprite[] wildSprites;

        [SerializeField]
        private WinningIcon[] winningOverlay;

        [SerializeField]
        private LineScore lineScoreObject;

        /// <summary>
        /// Cell indices run reel by reel, so cell = reel * 3 + row; for example, cell 7 is reel 2,
        /// row 1.
        /// </summary>
        private const int reelsNum = 5;

        private const int rowsNum = 3;

        [SerializeField]
        private GameObject transparentBack;

        #endregion

        private bool timerActive = false;

        /// <summary>
        /// Wins received this spin, in arrival order; Update cycles through them and Reset replaces
        /// the list.
        /// </summary>
        private List<WMWinInfo> winLinesInfo = new List<WMWinInfo>();

        /// <summary>
        /// Seconds since the shown win changed; once it reaches timer (1 s), Update moves to the
        /// next win.
        /// </summary>
        private float time = 0.0f;

        private float timer = 1f;

        private CurrentSlotInfo slotInfo;

        [SerializeField]
        private UILabel infobox;

        [SerializeField]
        private GameObject bigWinTextGameObject;

        [SerializeField]
        private UILabel bigWin;

        /// <summary>
        /// Free spins left: SpinStartMessage takes one off per spin and CalcFreeSpinCount adds 10
        /// per award.
        /// </summary>
        private int freespin = 0;

        /// <summary>
        /// Value of freespin before the latest decrement, restored by
        /// ReturnFreeSpinValueBeforeDisconnect.
        /// </summary>
        private int oldFreespin = 0;

        /// <summary>
        /// Free spins awarded in the current free game, the total in the spin-of-total text.
        /// </summary>
        private int freespinFullCount = 0;

        /// <summary>
        /// Set on the spin whose award starts a free game from zero spins left; FreeSpin then plays
        /// the intro instead of paying lines.
        /// </summary>
        private bool first = false;

        /// <summary>
        /// Set when the countdown reaches zero, so the following PostSpin still runs a free spin
        /// and ends with the end sequence.
        /// </summary>
        private bool last = false;

        /// <summary>
        /// Credits shown in the info bar, summed over a base spin's wins or over the whole free
        /// game.
        /// </summary>
        private double totalScore = 0.0;

        /// <summary>
        /// 1-based symbol chosen as the expanding wild for the free game; -1 outside one.
        /// </summary>
        private int wildSymbol = -1;

        [SerializeField]
        private string goodLuckText;

        [SerializeField]
        private string creditsWonText;

        [SerializeField]
        private string placeYourBetText;

        [SerializeField]
        private string freespinOfText;

        /// <summary>
        /// Copy of the reel symbols taken in WinSymbolsMessage; scatter framing in ApplyWinInfo and
        /// the redraw in CloseFreeSpinMessage read it.
        /// </summary>
        private List<int> symbols = new List<int>();

        private List<WMWinInfo> infoList;

        /// <summary>
        /// Ends a free game at once. It stops every coroutine and pending invoke, hides overlays,
        /// the book and the big-win text, zeroes counters and scores, restores the normal icons,
        /// stops the free-game music and marks the game done.
        /// </summary>
        private void CloseFreeSpinMessage()
        {
            infobox.text = Localization.Get(goodLuckText);
            
            freespin = 0;
            first = false;
            last = false;

            CommonHelper.SlotMenuInfoBar.Win=0;

            StopAllCoroutines();
            CancelInvoke();

            HideAllFrames(true);

            infoList = null;
            currentInfoIndex = -1;
            winLinesInfo = new List<WMWinInfo>();
            timerActive = false;

            time = 0.0f;
            totalScore = 0.0;

            transparentBack.SetActive(false);
            bookIco.sprite = null;
            bookLabel.text = string.Empty;
            bigWinTextGameObject.SetActive(false);
            bookBack.SetActive(false);
            bookBackAfterSpin.SetActive(false);

            // Restores the normal icons, then redraws with the saved snapshot swapped into
            // GameState.CurrentGame.ReelSymbols; the previous list is put back straight after.
            CommonHelper.SlotController.SlotReelsManager.FillIcons(slotInfo.icons);

            List<int> oldSym = GameState.CurrentGame.ReelSymbols;

            GameState.CurrentGame.ReelSymbols = symbols;

            CommonHelper.SlotController.SlotReelsManager.RedrawReels();

            GameState.CurrentGame.ReelSymbols = oldSym;

            wildSymbol = -1;

            book.Play("Empty");
            book.gameObject.SetActive(false);

            bigWin.text = string.Empty;
            bigWinTextGameObject.SetActive(false);

            freespinFullCount = 0;

            symbols = new List<int>();

            SoundManager.Instance.Stop("freespin:music");
            SoundManager.Instance.Stop("bonus:afterwinspin");

            GameState.CurrentGame.IsDone = true;
        }

        private void Start()
        {
            // Needs an object tagged SlotContainer carrying a CurrentSlotInfo; its icons and
            // linesIndex are read later.
            GameObject slotContainer = GameObject.FindGameObjectWithTag("SlotContainer");
            slotInfo = slotContainer.GetComponent<CurrentSlotInfo>();

            bookIco.sprite = null;
            bookLabel.text = string.Empty;
            HideAllFrames(true);
            bigWinTextGameObject.SetActive(false);
        }
        /// <summary>
        /// Clears the previous win display. The good-luck text is skipped while free spins remain
        /// or the last one is pending, so the spin count text stays.
        /// </summary>
        private void SpinMessage()
        {
            Reset();
            if(freespin<=0 && !last)
            {
                infobox.text = Localization.Get(goodLuckText);
            }
            SoundManager.Instance.Stop("risk:wait");

            CommonHelper.SlotMenuInfoBar.Win=totalScore; 
        }

        private void MaxBetMessage()
        {
            StartCoroutine(ShowGameLines(false));
        }

        private void LinesMessage(int delta)
        {
            StartCoroutine(ShowGameLines(true));
        }

        /// <summary>
        /// Waits until the end of the frame before reading GameState.CurrentGame.Lines. Line
        /// renderers show for the first Lines entries only when showLines is set, while linesPl
        /// follows the count either way; linesPl needs at least as many entries as lines.
        /// </summary>
        private IEnumerator ShowGameLines(bool showLines)
        {
            yield return new WaitForEndOfFrame();
            int count = GameState.CurrentGame.Lines;

            for(int i = 0; i < lines.Length; i++)
            {
                lines[i].enabled = ((i < count) && showLines);
                linesPl[i].SetActive(i < count);
            }
        }

        /// <summary>
        /// Keeps the win list and snapshots this spin's reel symbols for later scatter framing and
        /// redraw. The log prints the count of the previous list, since it runs before the
        /// assignment.
        /// </summary>
        public void WinSymbolsMessage(List<WMWinInfo> infoList)
        {
            LogUtil.D("[ReelDecor] infoList => " + (this.infoList == null ? 0 : this.infoList.Count));
            this.infoList = infoList;
            symbols.Clear();
            symbols.AddRange(GameState.CurrentGame.ReelSymbols);
            HideAllFrames(false);
        }

        /// <summary>
        /// The first |winLinesCount| entries of info.symbols are cell indices. In a free game,
        /// cells holding wildSymbol get the free-game clip and the others get the win clip.
        /// </summary>
        private void PlayWinAnimation(WMWinInfo info)
        {
            for(int i = 0; i < reelsNum; i++)
            {
                if(i < Mathf.Abs(info.winLinesCount))
                {
                    int index = info.symbols[i];
                    int sym = GameState.CurrentGame.ReelSymbols[index];

                    if((freespin > 0 || last)
                       && sym == wildSymbol)
                    {
                        winningOverlay[index].PlayFreeGameClip(sym);
                    }
                    else
                    {
                        winningOverlay[index].PlayWinClip(sym);
                    }

                    winningOverlay[index].Show();
                }
            }
            // A win with no line cells and a positive scatter score plays the win clip on every
            // cell holding 10, the value RewardInfo uses for its scatter.
            if(info.winLinesCount == 0 && GameState.FreeGame.ScatterScore > 0)
            {
                for(int i = 0; i < GameState.CurrentGame.ReelSymbols.Count; i++)
                {
                    if(GameState.CurrentGame.ReelSymbols[i] == 10)
                    {
                        winningOverlay[i].PlayWinClip(GameState.CurrentGame.ReelSymbols[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Handles one win: animates it, queues it for the Update cycle and adds it to totalScore.
        /// The text shows this win's amount while the info bar gets the running total; the win is
        /// then framed, and line wins play a sound.
        /// </summary>
        public void WinMessage(WMWinInfo info)
        {
            PlayWinAnimation(info);

            timerActive = true;
            winLinesInfo.Add(info);
            // Points currentInfoIndex at the win just added, so Update moves on from it after one
            // timer period.
            currentInfoIndex++;

            double amount = info.amount;
            totalScore += amount;

            infobox.text = string.Format(Localization.Get(creditsWonText), StringUtil.FormatMoney(amount));
            CommonHelper.SlotMenuInfoBar.Win=totalScore; 

            ApplyWinInfo(info);
            transparentBack.SetActive(true);

            if(info.line > 0)
            {
                int numSymbol = 10;
                for(int i = 0; i < reelsNum; i++)
                {
                    if(i < Mathf.Abs(info.winLinesCount) && info.symbols[i] != 10)
                    {
                        numSymbol = info.symbols[i];
                    }
                }
                LinePlay(info.winLinesCount, numSymbol-1);
            }
        }

        /// <summary>
        /// The sound depends only on the length passed in; for example, a winLinesCount of 4 plays
        /// "win:4".
        /// </summary>
        private void LinePlay(int lenght, int numSymbol)
        {
            SoundManager.Instance.Play("win:" + lenght);
        }

        /// <summary>
        /// Frames the next queued win each time timer elapses, wrapping round; with 3 wins, index 2
        /// goes to 0. ApplyWinInfo also resets time, so a new win restarts the period.
        /// </summary>
        private void Update()
        {
            int infoCount = winLinesInfo.Count;
            if(infoCount > 0)
            {
                time += Time.deltaTime;
                if(time >= timer)
                {
                    time = 0.0f;
                    currentInfoIndex++;
                    currentInfoIndex %= infoCount;
                    ApplyWinInfo(winLinesInfo[currentInfoIndex]);
                }
            }
        }

        /// <summary>
        /// Three or more cells holding 10 award 10 spins, and first is set only if no spins were
        /// left before. If the countdown had just hit zero and an award starts a new run, both
        /// flags clear, so play continues without an end sequence or intro. Only a first award
        /// takes the wild from GameState.FreeGame.WildBonus. For example, freespin 5 plus an award
        /// gives 15 with first false.
        /// </summary>
        private void CalcFreeSpinCount()
        {
            int a = GameState.CurrentGame.ReelSymbols.Count( i => i == 10);
            int free = a >= 3 ? 10 : 0;
            first = freespin == 0 && free > 0;
            freespin += free;
            freespinFullCount += free;
            if(last && first)
            {
                last = first = false;
            }

            wildSymbol = first ? GameState.FreeGame.WildBonus : wildSymbol;
        }

        /// <summary>
        /// Awarding-spin intro: tunnel clips on the scatter cells, the book opens, the icon shuffle
        /// ends on the wild, the book moves up, and the wild sprite replaces that symbol's reel
        /// icon. The waits add up to about 7 s, including the 1 s shuffle.
        /// </summary>
        private IEnumerator FirstFreeSpinAnimation()
        {
            SoundManager.Instance.Play("freespin:music");
            TunnelAnimate();
            yield return new WaitForSeconds(2.5f);

            OpenBook();
            yield return new WaitForSeconds(0.8f);

            Coroutine bookAnimate = StartCoroutine(BookAnimate());
            yield return bookAnimate;
            yield return new WaitForSeconds(0.7f);

            UpBook();

            yield return new WaitForSeconds(2f);

            SetWildIcon();
        }

        private void TunnelAnimate()
        {
            SoundManager.Instance.Play("bonus:tunnel");
            for(int i = 0; i < GameState.CurrentGame.ReelSymbols.Count; i++)
            {
                if(GameState.CurrentGame.ReelSymbols[i] == 10)
                {
                    winningOverlay[i].PlayTunnelClip();
                }
            }
        }

        private void OpenBook()
        {
            SoundManager.Instance.Play("bonus:book:open");
            bookBack.SetActive(true);
            book.transform.localPosition = new Vector3(0f, -0.5f, 0f);
            book.gameObject.SetActive(true);
            book.Play("openbook");
        }

        /// <summary>
        /// Shows ten random book icons 0.1 s apart. Each pick leaves the pool, and the previous
        /// pick is put back before the next one. It ends on bookIcons[wildSymbol-1], so bookIcons
        /// is indexed by symbol minus one. The label lists that symbol's payouts for the current
        /// bet and line count.
        /// </summary>
        private IEnumerator BookAnimate()
        {
            List<Sprite> icons = new List<Sprite>(bookIcons);

            for(int i = 0; i < 10; i++)
            {
                if(bookIco.sprite != null)
                {
                    icons.Add(bookIco.sprite);
                }

                bookIco.sprite = icons[Random.Range(0, bookIcons.Count)];
                icons.Remove(bookIco.sprite);
                SoundManager.Instance.Play("bonus:book:choicesym");
                yield return new WaitForSeconds(0.1f);
            }

            bookIco.sprite = bookIcons[wildSymbol-1];
            bookLabel.text = rewardInfo.GetLabel(wildSymbol, GameState.CurrentGame.Bet, GameState.CurrentGame.Lines);
        }

        private void UpBook()
        {
            SoundManager.Instance.Play("bonus:afterbook");
            bookBack.SetActive(false);
            book.Play("upbook");
        }
        /// <summary>
        /// Copies the first 10 normal icons and swaps in the wild sprite for the chosen symbol; for
        /// example, wildSymbol 3 replaces icons[2]. slotInfo.icons stays untouched for the later
        /// restore.
        /// </summary>
        private void SetWildIcon()
        {
            Sprite[] icons = new Sprite[10];
            System.Array.Copy(slotInfo.icons, icons, 10);
            icons[wildSymbol-1] = wildSprites[wildSymbol-1];
            CommonHelper.SlotController.SlotReelsManager.FillIcons(icons);
        }

        /// <summary>
        /// Collects the distinct reels holding the wild (cell / 3). If there are at least
        /// GetMinLineLength of them, all 3 cells of each reel become wild in sym and start
        /// free-game clips, then show one by one 0.2 s apart. A symbol with a three-entry payout
        /// list needs 3 reels. sym is changed in place, so AnimateFreeLines pays on the expanded
        /// reels.
        /// </summary>
        private IEnumerator AnimateWildReels(List<int> sym)
        {
            HideAllFrames(false);
            List<int> reels = new List<int>();
            for(int i = 0; i < sym.Count; i++)
            {
                if(sym[i] == wildSymbol)
                {
                    reels.Add(i / 3);
                }
            }

            reels = reels.Distinct().ToList();

            int minLenght = this.rewardInfo.GetMinLineLength(wildSymbol);
            if(reels.Count >= minLenght)
            {
                for(int i = 0; i < reels.Count; i++)
                {
                    for(int j = 0; j < 3; j++)
                    {
                        int index = reels[i] * 3 + j;
                        winningOverlay[index].PlayFreeGameClip(wildSymbol);
                        sym[index] = wildSymbol;
                    }
                }
                for(int i = 0; i < reels.Count; i++)
                {
                    for(int j = 0; j < 3; j++)
                    {
                        int index = reels[i] * 3 + j;
                        winningOverlay[index].Show();
                        SoundManager.Instance.Play("bonus:wildsym");
                        yield return new WaitForSeconds(0.2f);
                    }
                }
            }
        }

        /// <summary>
        /// Pays each free line in turn, 0.2 s apart. The line's bitmask in slotInfo.linesIndex
        /// lists its cells in ascending order, which is reel order; for example, bits 1, 4, 7, 10
        /// and 13 give cells 1, 4, 7, 10 and 13. fgscores is split evenly: 90 over 3 lines adds 30
        /// per line, and the text shows the running total.
        /// </summary>
        private IEnumerator AnimateFreeLines(List<int> sym, List<int> freelines, double fgscores)
        {
            for(int l = 0; l < freelines.Count; l++)
            {
                HideAllFrames(false);
                int freeLine = freelines[l];
                currentLine = lines[freeLine - 1];
                currentLine.enabled = true;
                Sprite frame = frames[freeLine - 1];
                List<int> line = new List<int>();
                int pos = slotInfo.linesIndex[freeLine - 1];
                for(int i = 0; i < reelsNum * rowsNum; i++)
                {
                    if((1 << i & pos) != 0)
                    {
                        line.Add(i);
                    }
                }
                bool firstWinSym = true;

                double score = fgscores / freelines.Count;
                totalScore += score;
                infobox.text = string.Format(Localization.Get(creditsWonText), StringUtil.FormatMoney(totalScore));
                CommonHelper.SlotMenuInfoBar.Win=totalScore; 

                // Frames every wild cell on the line and anchors the line score at the first one.
                for(int i = 0; i < reelsNum; i++)
                {
                    if(sym[line[i]] == wildSymbol)
                    {
                        if(firstWinSym)
                        {
                            firstWinSym = false;
                            if(!lineScoreObject.gameObject.activeSelf)
                            {
                                lineScoreObject.gameObject.SetActive(true);
                            }
                            lineScoreObject.Set(frame, StringUtil.FormatMoney(score), winningOverlay[line[i]].transform);
                        }

                        winningOverlay[line[i]].ShowFrame(frame);
                    }
                }
                SoundManager.Instance.Play("bonus:winline");

                yield return new WaitForSeconds(0.2f);
            }
            if(freelines.Count > 0)
            {
                SoundManager.Instance.Play("bonus:afterwinspin");
            }
        }

        /// <summary>
        /// Restores normal icons and redraws, drops the wild and hides the book. It then shows
        /// totalScore for 6 s before clearing it and the awarded-spin count.
        /// </summary>
        private IEnumerator AnimateEndFreeGame()
        {
            SoundManager.Instance.Play("bonus:end");
            CommonHelper.SlotController.SlotReelsManager.FillIcons(slotInfo.icons);
            CommonHelper.SlotController.SlotReelsManager.RedrawReels();
            Reset();
            wildSymbol = -1;

           
            book.Play("Empty");
            book.gameObject.SetActive(false);

            bookIco.sprite = null;
            bookLabel.text = string.Empty;

            bigWin.text = StringUtil.FormatMoney(totalScore);
            bigWinTextGameObject.SetActive(true);
            bookBackAfterSpin.SetActive(true);
            yield return new WaitForSeconds(6f);
            bookBackAfterSpin.SetActive(false);

            bigWin.text = string.Empty;
            bigWinTextGameObject.SetActive(false);

            freespinFullCount = 0;
            totalScore = 0.0;
        }

        /// <summary>
        /// On the awarding spin only the intro plays. Otherwise it copies this spin's symbols, free
        /// lines and first free-game score, expands wilds before paying lines, and runs the end
        /// sequence if this was the last spin. A 1 s pause follows in both cases.
        /// </summary>
        private IEnumerator FreeSpin()
        {
            if(first && !last)
            {
                Coroutine firstFreeSpinAnimation = StartCoroutine(FirstFreeSpinAnimation());
                yield return firstFreeSpinAnimation;
            }
            else
            {

                List<int> sym = new List<int>();
                if(GameState.CurrentGame.ReelSymbols != null)
                {
                    sym.AddRange(GameState.CurrentGame.ReelSymbols);
                }
                List<int> freelines = new List<int>();
                if(GameState.FreeGame.FreeLines != null)
                {
                    freelines.AddRange(GameState.FreeGame.FreeLines);
                }
                double fgscores = 0;
                if(GameState.FreeGame.FgScores != null)
                {
                    fgscores = GameState.FreeGame.FgScores.FirstOrDefault();
                }

                // last is cleared before the waits, so its value is kept here for the end-sequence
                // check.
                bool currentLast = last;

                if(last)
                {
                    last = false;
                }

                
                yield return new WaitForSeconds(0.5f);
                yield return StartCoroutine(AnimateWildReels(sym));
                yield return StartCoroutine(AnimateFreeLines(sym, freelines, fgscores));
                if(currentLast)
                {
                    yield return StartCoroutine(AnimateEndFreeGame());
                }
            }

            yield return new WaitForSeconds(1f);
        }

        /// <summary>
        /// Each enable clears the win display, and the visible line markers are refreshed two
        /// frames later.
        /// </summary>
        private void OnEnable()
        {
            Reset();
            infobox.text = Localization.Get(goodLuckText);

            StartCoroutine(PostEnable());
            SoundManager.Instance.Stop("risk:wait");
        }
        private IEnumerator PostEnable()
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            int linesCount = GameState.CurrentGame.Lines;
            for(int i = 0; i < linesPl.Length; i++)
            {
                linesPl[i].SetActive(i < linesCount);
            }
        }

        /// <summary>
        /// Clears the win cycle and all overlays but keeps scores and free-spin state.
        /// </summary>
        private void Reset()
        {
            LogUtil.D("[ReelsDecor] Reset, timer active => " + timerActive);
            lineScoreObject.gameObject.SetActive(false);
            timerActive = false;
            currentInfoIndex = -1;
            winLinesInfo = new List<WMWinInfo>();
            HideAllFrames(true);
            transparentBack.SetActive(false);
        }

        /// <summary>
        /// Saves freespin, then in a free game takes one spin off, and reaching zero sets last. The
        /// text shows spins used of the total; with freespinFullCount 10 and freespin 9 after the
        /// decrement, it reads 1 of 10.
        /// </summary>
        private void SpinStartMessage()
        {
            oldFreespin = freespin;
            Reset();
            if(freespin > 0)
            {
                freespin --;
                if(freespin == 0)
                {
                    last = true;
                }

                infobox.text = string.Format(Localization.Get(freespinOfText),
                    (freespinFullCount - freespin),
                    freespinFullCount);
                SoundManager.Instance.Play("freegame:spin:loop");
            }
            else
            {
                SoundManager.Instance.Play("mainspin:loop");
                infobox.text = Localization.Get(goodLuckText);
            }
        }

        /// <summary>
        /// Runs after the spin's wins are delivered; the award is counted first so PostSpin can
        /// choose between free-game and base handling.
        /// </summary>
        public void ShowWinLinesCompletedMessage()
        {
            CalcFreeSpinCount();
            StartCoroutine(PostSpin());
        }

        /// <summary>
        /// Undoes SpinStartMessage's decrement by restoring the count it saved.
        /// </summary>
        public void ReturnFreeSpinValueBeforeDisconnect()
        {
            freespin = oldFreespin;
        }

        /// <summary>
        /// Keeps IsDone false until the end. After a 1 s pause when there was any line or scatter
        /// win, it shows the running total. A free game then clears the win cycle and runs
        /// FreeSpin; base play zeroes totalScore so the next spin starts from nothing.
        /// </summary>
        private IEnumerator PostSpin()
        {
            GameState.CurrentGame.IsDone = false;
            if(GameState.CurrentGame.WinLinesLength.Count > 0 
                || GameState.FreeGame.ScatterScore > 0)
            {
                yield return new WaitForSeconds(1f);
            }

            if(totalScore>0)
            {
                infobox.text = string.Format(Localization.Get(creditsWonText), StringUtil.FormatMoney(totalScore));
            }
            if(freespin > 0 || last)
            {
                HideAllFrames(true);
                winLinesInfo.Clear();
                CommonHelper.SlotController.SlotLinesManager.ResetState();

                // Writes totalScore to the info bar at the end of this frame, after the frame's
                // other updates.
                StartCoroutine(OverrideInfoBar());

                Coroutine spin = StartCoroutine(FreeSpin());
                yield return spin;
                
            }
            else
            {
                totalScore = 0.0;
                if(GameState.CurrentGame.WinLines.Count == 0)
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

        /// <summary>
        /// Resets the cycle timer. A line win (1-based line) enables that line, frames its first
        /// |winLinesCount| cells and places the amount at its first cell. A scatter win hides the
        /// score label and puts frames[1] on every snapshot cell holding 10.
        /// </summary>
        private void ApplyWinInfo(WMWinInfo info)
        {
            time = 0.0f;
            HideAllFrames(false);

            if(info.line > 0)
            {
                Sprite frame = frames[info.line - 1];
                int[] symbolIndexes = info.symbols;
                currentLine = lines[info.line - 1];
                currentLine.enabled = true;
                if(!lineScoreObject.gameObject.activeSelf)
                {
                    lineScoreObject.gameObject.SetActive(true);
                }
                lineScoreObject.Set(frame, StringUtil.FormatMoney(info.amount), winningOverlay[symbolIndexes[0]].transform);



                for(int i = 0; i < reelsNum; i++)
                {
                    if(i < Mathf.Abs(info.winLinesCount))
                    {
                        winningOverlay[symbolIndexes[i]].ShowFrame(frame);
                    }
                }
            }
            else
            {
                lineScoreObject.gameObject.SetActive(false);
                Sprite frame = frames[1];
                for(int i = 0; i < symbols.Count; i++)
                {
                    if(symbols[i] == 10)
                    {
                        winningOverlay[i].ShowFrame(frame);
                    }
                }
            }
        }

        /// <summary>
        /// With full set, overlays and the score label are hidden and clips stop. Otherwise only
        /// frames go and clips keep playing. Line renderers switch off in both cases.
        /// </summary>
        private void HideAllFrames(bool full = false)
        {
            if(currentLine != null)
            {
                currentLine.enabled = false;
                currentLine = null;
            }

            if(full)
            {
                lineScoreObject.gameObject.SetActive(false);
            }
            
            for(int i = 0; i < lines.Length; i++)
            {
                lines[i].enabled = false;
            }

            foreach(var item in winningOverlay)
            {
                if(full)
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
