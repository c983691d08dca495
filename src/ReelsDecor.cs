/*
 * Drives the win presentation and free-spin flow of a five-reel slot screen. When the last reel
 * stops it copies the reel symbols; each win entry then draws line sprites, frames, a score label
 * and win clips on per-cell WinningIcon overlays, and Update cycles through the stored entries on
 * a timer. Free-spin state (freeSpin, first, last, freeSpinFullCount) and the running totalScore
 * are shared by the spin-start, post-spin and billboard routines, which show the series intro, the
 * per-spin counter and the final total. ShowWinLinesCompletedMessage starts PostSpin, which clears
 * GameState.CurrentGame.IsDone and sets it again once the post-spin display has finished.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnitySlot;
using UnityEngine;

public class ReelsDecor : MonoBehaviour
{
    #region Constant

    /// <summary>
    /// Number of reels; StopReelMessage treats key REELS_NUM - 1 as the last reel stopping.
    /// </summary>
    private const int REELS_NUM = 5;
    /// <summary>
    /// Seconds each stored win entry stays shown once Update starts cycling through them.
    /// </summary>
    private const float LINE_TIMER = 1.2f;

    #endregion

    #region Properties

    /// <summary>
    /// When set, win clips for every entry start as soon as WinSymbolsMessage arrives; otherwise
    /// each entry's clips start in its own WinMessage.
    /// </summary>
    [SerializeField]
    private bool animateWinImmediatly;

    [SerializeField]
    private GameObject[] linesPl;

    /// <summary>
    /// One overlay per reel cell, indexed by the same cell index as symbols and WMWinInfo.symbols.
    /// </summary>
    [SerializeField]
    private WinningIcon[] overlay;

    /// <summary>
    /// Line sprites indexed by line number minus one; frames uses the same indexing, and
    /// ShowGameLines reads linesPl in parallel, so linesPl must be at least as long.
    /// </summary>
    [SerializeField]
    private SpriteRenderer[] lines;

    [SerializeField]
    private Sprite[] frames;

    [SerializeField]
    private LineScore lineScoreObject;
    /// <summary>
    /// Symbol id treated as scatter when framing, animating and counting cells.
    /// </summary>
    [SerializeField]
    private int scatter;

    private SpriteRenderer currentLine;

    /// <summary>
    /// Free spins still to play; decremented at each spin start.
    /// </summary>
    private int freeSpin;
    /// <summary>
    /// Value of freeSpin before the latest SpinStartMessage, restored by
    /// ReturnFreeSpinValueBeforeDisconnect.
    /// </summary>
    private int oldFreeSpin;
    /// <summary>
    /// Spins awarded in the current series, used for the "n of total" text and the end billboard.
    /// </summary>
    private int freeSpinFullCount;
    /// <summary>
    /// Marks the spin that opened a series, so FreeSpin plays the intro.
    /// </summary>
    private bool first;
    /// <summary>
    /// Set when the count reaches zero at spin start, so the post-spin step of that final spin
    /// still runs the end-of-series display.
    /// </summary>
    private bool last;

    /// <summary>
    /// Sum of positive WinMessage amounts; kept across free spins and cleared after a paid spin's
    /// post-spin or at the end of a series.
    /// </summary>
    private double totalScore;
    private double scatterScore;
    /// <summary>
    /// Number of win entries applied since the last Reset; Update starts cycling only once it
    /// reaches winLines.Count.
    /// </summary>
    private int currentInfoIndex;
    private float time;

    [SerializeField]
    private UILabel startSpinCountLabel;
    [SerializeField]
    private string goodLuckText;
    [SerializeField]
    private string creditsWonText;
    [SerializeField]
    private string placeYourBetText;
    [SerializeField]
    private string freespinOfText;

    /// <summary>
    /// Reel symbol ids per cell, copied from GameState after the last reel stops; the capacity fits
    /// five reels of three cells.
    /// </summary>
    private List<int> symbols = new List<int>(REELS_NUM * 3);
    private List<WMWinInfo> winLines = new List<WMWinInfo>();

    [SerializeField]
    private WordEnding creditsWord;
    [SerializeField]
    private WordEnding creditsWordTop;

    [SerializeField]
    private GameObject topObject;
    [SerializeField]
    private UILabel topTableLabel;
    [SerializeField]
    private UILabel topTableCreditLabel;

    [SerializeField]
    private GameObject centerInfoObject;
    [SerializeField]
    private GameObject centerInfoTextObject;
    [SerializeField]
    private GameObject centerWinTextObject;
    [SerializeField]
    private UILabel centerCresditsWordLabel;
    [SerializeField]
    private UILabel bigWin;
    [SerializeField]
    private UILabel bigWinSpinCount;

    [SerializeField]
    private CustomSlotAnimation preSpinResultAnimation;

    [SerializeField]
    private UILabel infobox;

    [SerializeField]
    private GameObject transparentBack;

    #endregion

    #region Frames
    private void ShowLine(WMWinInfo info)
    {
        Sprite spr = frames[info.line - 1];
        // Cell indices of the line, not symbol ids; this local hides the symbols field.
        int[] symbols = info.symbols;

        currentLine = lines[info.line - 1];
        currentLine.enabled = true;

        ShowLineObject(symbols[0], spr, info.amount);

        for (int i = 0; i < REELS_NUM; i++)
        {
            if (i < Mathf.Abs(info.winLinesCount))
            {
                overlay[symbols[i]].ShowFrame(spr);
            }
        }
    }

    /// <summary>
    /// Frames every cell whose symbol equals scatter with frames[1], and anchors the label showing
    /// scatterScore on the first such cell in cell order.
    /// </summary>
    private void ShowScatter()
    {
        var spr = frames[1];
        int scatterInd = -1;

        for (int i = 0; i < symbols.Count; i++)
        {
            if (symbols[i] == scatter)
            {
                overlay[i].ShowFrame(spr);

                if (scatterInd < 0)
                {
                    scatterInd = i;
                }
            }

        }

        ShowLineObject(scatterInd, spr, scatterScore);
    }

    /// <summary>
    /// Activates the shared score label if needed and places it under the given cell's overlay with
    /// the frame sprite and formatted amount; does nothing when no label is assigned.
    /// </summary>
    private void ShowLineObject(int icon, Sprite frame, double amount)
    {
        if (lineScoreObject != null)
        {
            if (!lineScoreObject.gameObject.activeSelf)
            {
                lineScoreObject.gameObject.SetActive(true);
            }

            string amountText = StringUtil.FormatMoney(amount, false);
            Transform parent = overlay[icon].transform;

            lineScoreObject.Set(frame, amountText, parent);
        }
    }

    /// <summary>
    /// Plays each winning cell's clip, chosen by the symbol id found in that cell: info.symbols
    /// gives cell indices, which then index the symbols snapshot. An entry with no line cells but a
    /// positive scatterScore animates every scatter cell instead.
    /// </summary>
    private void PlayWinAnimation(WMWinInfo info)
    {
        int lines = Mathf.Abs(info.winLinesCount);

        for (int i = 0; i < lines; i++)
        {
            int icon = info.symbols[i];
            int symbol = symbols[icon];

            PlayClip(icon, symbol);
        }

        if (lines == 0 && scatterScore > 0)
        {
            for (int i = 0; i < symbols.Count; i++)
            {
                if (symbols[i] == scatter)
                {
                    PlayClip(i, scatter);
                }
            }
        }
    }

    /// <summary>
    /// Virtual so a subclass can change how a cell's win clip is started.
    /// </summary>
    protected virtual void PlayClip(int index, int sym)
    {
        overlay[index].PlayWinClip(sym);
    }

    /// <summary>
    /// Turns off all line sprites and clears cell frames. With full, the score label is hidden and
    /// every overlay is fully hidden and deactivated, stopping its clip; without it, running clips
    /// keep playing and only the frames go, which is what stepping between win entries needs.
    /// </summary>
    private void HideAllFrames(bool full = false)
    {
        if (currentLine != null)
        {
            currentLine.enabled = false;
            currentLine = null;
        }

        if (full)
            if (lineScoreObject != null)
            {
                lineScoreObject.gameObject.SetActive(false);
            }

        for (int i = 0; i < lines.Length; i++)
        {
            lines[i].enabled = false;
        }

        for (int i = 0; i < overlay.Length; i++)
        {
            if (full)
            {
                overlay[i].Hide();
            }
            else
            {
                overlay[i].HideFrame();
            }
        }
    }

    /// <summary>
    /// Shows only the lines in play: with 10 active lines, indices 0 to 9 get their line sprite
    /// when showLines is true and their linesPl object active either way, and the rest are turned
    /// off.
    /// </summary>
    private void ShowGameLines(bool showLines)
    {
        int lines = GameState.CurrentGame.Lines;

        for (int i = 0; i < this.lines.Length; i++)
        {
            this.lines[i].enabled = showLines && i < lines;

            this.linesPl[i].SetActive(i < lines);
        }
    }

    #endregion

    #region Post spin

    /// <summary>
    /// Also true during the final free spin, after freeSpin has reached zero while last is still
    /// set.
    /// </summary>
    private bool IsFreeSpin { get { return freeSpin > 0 || last; } }

    /// <summary>
    /// A spin counts as won when it has any win line or a positive scatter score.
    /// </summary>
    private bool isWinSpin { get { return GameState.CurrentGame.WinLines.Count > 0 || GameState.FreeGame.ScatterScore > 0; } }

    /// <summary>
    /// Adds newly awarded spins to the remaining and series counts, and sets first when a series
    /// starts from zero; when first and last are both set, both are cleared.
    /// </summary>
    private void CalcFreeSpinCount()
    {
        int newFreeSpin = 0;

        first = freeSpin == 0 && newFreeSpin > 0;

        freeSpin += newFreeSpin;
        freeSpinFullCount += newFreeSpin;

        if (last && first)
        {
            last = first = false;
        }
    }

    /// <summary>
    /// Holds IsDone false until it finishes, with a one second pause first on a won spin. During a
    /// series or its final spin, it resets the overlays and the line manager, refreshes the top
    /// info bar after the frame ends and waits for FreeSpin. Otherwise totalScore is cleared so the
    /// next paid spin starts from zero, and the bet prompt replaces the text only when nothing was
    /// won.
    /// </summary>
    private IEnumerator PostSpin()
    {
        GameState.CurrentGame.IsDone = false;

        if (isWinSpin)
        {
            yield return new WaitForSeconds(1);
        }

        if (totalScore > 0)
        {
            infobox.text = string.Format(Localization.Get(creditsWonText),
                       StringUtil.FormatMoney(totalScore, false));
        }

        if (freeSpin > 0 || last)
        {
            Reset();
            CommonHelper.SlotController.SlotLinesManager.ResetState();

            DoWithDelay(new WaitForEndOfFrame(), () => OverrideInfoBar());
            Coroutine spin = StartCoroutine(FreeSpin());
            yield return spin;
        }
        else
        {
            totalScore = 0;

            if (!isWinSpin)
            {
                infobox.text = Localization.Get(placeYourBetText);
            }
        }

        GameState.CurrentGame.IsDone = true;
    }

    /// <summary>
    /// On a series' first spin, unless it is also the last, plays the intro billboard. On the last
    /// spin it clears last, plays the outro with the series total and only then resets the
    /// counters. Both paths end with a one second wait.
    /// </summary>
    private IEnumerator FreeSpin()
    {
        if (first && !last)
        {
            PlayStartFreespinSound();
            Coroutine firstFreeSpinAnimation = StartCoroutine(FirstFreeSpinAnimation());
            yield return firstFreeSpinAnimation;
        }
        else if (last)
        {
            last = false;
            PlayEndFreespinSound();

            Reset();
            Coroutine animateEndFreeGame = StartCoroutine(AnimateEndFreeGame());
            yield return animateEndFreeGame;

            freeSpinFullCount = 0;
            totalScore = 0;
        }

        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Writes totalScore to the top table and the menu info bar; creditsWordTop, when assigned,
    /// supplies the agreed credits word instead of creditsWord.
    /// </summary>
    private void OverrideInfoBar()
    {
        topTableLabel.text = StringUtil.FormatMoney(totalScore, false);

        string agreedWord = creditsWord.GetAgreedWord(totalScore);
        if (creditsWordTop != null)
        {
            agreedWord = creditsWordTop.GetAgreedWord(totalScore);
        }
        topTableCreditLabel.text = agreedWord;

        CommonHelper.SlotMenuInfoBar.Win = totalScore;
    }

    /// <summary>
    /// Shows the remaining spin count in the center info text for 2.5 seconds, then swaps to the
    /// top table for two more seconds.
    /// </summary>
    private IEnumerator FirstFreeSpinAnimation()
    {
        if (startSpinCountLabel != null)
        {
            startSpinCountLabel.text = freeSpin.ToString();
        }

        centerInfoTextObject.SetActive(true);
        centerWinTextObject.SetActive(false);
        centerInfoObject.SetActive(true);

        yield return new WaitForSeconds(2.5f);

        centerInfoObject.SetActive(false);
        topObject.SetActive(true);

        yield return new WaitForSeconds(2);
    }

    /// <summary>
    /// Reads totalScore and freeSpinFullCount before FreeSpin clears them, shows them in the center
    /// win text for three seconds, then hides the top and center billboards and clears the labels.
    /// </summary>
    private IEnumerator AnimateEndFreeGame()
    {
        bigWin.text = StringUtil.FormatMoney(totalScore, false);
        if (centerCresditsWordLabel != null)
        {
            centerCresditsWordLabel.text = creditsWord.GetAgreedWord(totalScore);
        }
        if (bigWinSpinCount != null)
        {
            bigWinSpinCount.text = freeSpinFullCount.ToString();
        }

        centerInfoTextObject.SetActive(false);
        centerInfoObject.SetActive(true);
        centerWinTextObject.SetActive(true);

        yield return new WaitForSeconds(3);

        topObject.SetActive(false);
        centerInfoObject.SetActive(false);
        bigWin.text = string.Empty;
        if (bigWinSpinCount != null)
        {
            bigWinSpinCount.text = string.Empty;
        }
    }

    private void CloseBillboards()
    {
        topObject.SetActive(false);
        topTableLabel.text = string.Empty;
        topTableCreditLabel.text = string.Empty;
        if (centerCresditsWordLabel != null)
        {
            centerCresditsWordLabel.text = string.Empty;
        }
        centerInfoObject.SetActive(false);
        centerInfoTextObject.SetActive(false);
        centerWinTextObject.SetActive(false);
        bigWin.text = string.Empty;
        if (bigWinSpinCount != null)
        {
            bigWinSpinCount.text = string.Empty;
        }
    }

    private void StopRiskWait()
    {
        SoundManager.Instance.Stop("risk:wait");
    }

    private void PlayStartFreespinSound()
    {
        SoundManager.Instance.Play("freespin:start");
    }

    private void PlayEndFreespinSound()
    {
        SoundManager.Instance.Play("freespin:end");
    }

    private void StopSound()
    {
        SoundManager.Instance.Stop("freespin:start");
        SoundManager.Instance.Stop("freespin:end");
    }

    private void PlayWinSound(int soundNumber) 
    {
        SoundManager.Instance.Play("win:" + soundNumber);
    }

    /// <summary>
    /// Stops the cycle in Update by zeroing the index and timer, fully hides overlays and the
    /// label, and hides the backdrop.
    /// </summary>
    private void Reset()
    {
        time = 0;
        currentInfoIndex = 0;
        HideAllFrames(true);
        if (transparentBack != null)
        {
            transparentBack.SetActive(false);
        }
    }

    #endregion

    #region Unity callback

    /// <summary>
    /// Resets the display and shows the greeting, then hides line sprites only after two successive
    /// end-of-frame waits.
    /// </summary>
    private void OnEnable()
    {
        Reset();

        infobox.text = Localization.Get(goodLuckText);

        DoWithDelay(new WaitForEndOfFrame(), () =>
        {
            DoWithDelay(new WaitForEndOfFrame(), () =>
            {
                ShowGameLines(false);
            });
        });

        SoundManager.Instance.Stop("risk:wait");
    }

    #endregion

    #region Messages

    /// <summary>
    /// Aborts any free-spin sequence. StopAllCoroutines also cancels PostSpin and pending
    /// DoWithDelay actions, so IsDone is set true here directly, and every counter, flag, billboard
    /// and free-spin sound is cleared.
    /// </summary>
    private void CloseFreeSpinMessage()
    {
        Reset();

        StopAllCoroutines();
        CancelInvoke();

        infobox.text = Localization.Get(goodLuckText);

        freeSpin = 0;
        first = last = false;

        CommonHelper.SlotMenuInfoBar.Win = 0;
        CloseBillboards();

        freeSpinFullCount = 0;
        totalScore = 0;

        StopSound();

        GameState.CurrentGame.IsDone = true;
    }

    /// <summary>
    /// Only the key of the last reel (4 with five reels) starts the handler.
    /// </summary>
    public void StopReelMessage(int key)
    {
        if (key == REELS_NUM - 1)
        {
            StartCoroutine(StopReelHandler());
        }
    }

    /// <summary>
    /// Waits for the pre-spin animation before copying GameState's reel symbols, so symbols keeps
    /// the previous spin's values until then.
    /// </summary>
    private IEnumerator StopReelHandler()
    {
        yield return StartCoroutine(PlayPreSpinAnimation());
        symbols.Clear();
        symbols.AddRange(GameState.CurrentGame.ReelSymbols);
    }

    /// <summary>
    /// Pauses the line manager's animation while the optional pre-spin result animation plays.
    /// </summary>
    private IEnumerator PlayPreSpinAnimation()
    {
        CommonHelper.SlotController.SlotLinesManager.SetAnimationPause(true);
        if (preSpinResultAnimation != null)
        {
            yield return StartCoroutine(preSpinResultAnimation.Play());
        }
        CommonHelper.SlotController.SlotLinesManager.SetAnimationPause(false);
    }

    /// <summary>
    /// Stores a copy of the win list and the scatter score; an empty list leaves the previous
    /// winLines and scatterScore unchanged.
    /// </summary>
    public void WinSymbolsMessage(List<WMWinInfo> winInfo)
    {
        if (winInfo.Any())
        {
            scatterScore = GameState.FreeGame.ScatterScore;
            winLines = new List<WMWinInfo>(winInfo);

            if (animateWinImmediatly)
            {
                foreach (var win in winLines)
                {
                    PlayWinAnimation(win);
                }
            }
        }
    }

    /// <summary>
    /// Shows one entry and restarts the line timer: a positive line number frames that line, while
    /// any other value shows the scatter cells. Each call advances currentInfoIndex.
    /// </summary>
    private void ApplyWinInfo(WMWinInfo info)
    {
        time = 0;
        currentInfoIndex++;

        HideAllFrames();

        if (info.line > 0)
        {
            ShowLine(info);
        }
        else
        {
            ShowScatter();
        }
    }

    /// <summary>
    /// Adds a positive amount to totalScore and updates the bar and text, then shows the entry and
    /// the backdrop. It plays a sound numbered by winLinesCount, or by the count of scatter cells
    /// when that is zero, so three scatters play "win:3".
    /// </summary>
    public void WinMessage(WMWinInfo info)
    {
        if (info.amount > 0)
        {
            totalScore += info.amount;
            OverrideInfoBar();

            infobox.text = string.Format(Localization.Get(creditsWonText),
                       StringUtil.FormatMoney(info.amount, false));
        }

        if (!animateWinImmediatly)
        {
            PlayWinAnimation(info);
        }

        ApplyWinInfo(info);

        if (transparentBack != null)
        {
            transparentBack.SetActive(true);
        }

        if (info.winLinesCount == 0)
        {
            PlayWinSound(symbols.Count(x => x == scatter));
        }
        else
        {
            PlayWinSound(info.winLinesCount);
        }
    }

    /// <summary>
    /// Once every stored entry has been applied once, cycles them every LINE_TIMER seconds. With
    /// three entries the index is 3 after their WinMessages, so 1.2 s later winLines[0] shows and
    /// the index becomes 4, then winLines[1], and so on. Reset stops this by zeroing the index.
    /// </summary>
    void Update()
    {
        int infoCount = winLines.Count;
        if (infoCount > 0 && currentInfoIndex >= infoCount)
        {
            time += Time.deltaTime;
            if (time >= LINE_TIMER)
            {
                ApplyWinInfo(winLines[currentInfoIndex % infoCount]);
            }
        }
    }

    /// <summary>
    /// Saves the count for ReturnFreeSpinValueBeforeDisconnect, then uses up one free spin, and
    /// reaching zero sets last. The text shows spins played of the series total: with 10 awarded
    /// and 7 left after the decrement it formats 3 and 10.
    /// </summary>
    private void SpinStartMessage()
    {
        oldFreeSpin = freeSpin;
        Reset();

        if (freeSpin > 0)
        {
            freeSpin--;

            if (freeSpin == 0)
            {
                last = true;
            }

            infobox.text = string.Format(freespinOfText, freeSpinFullCount - freeSpin, freeSpinFullCount);
        }
        else
        {
            infobox.text = Localization.Get(goodLuckText);
        }
    }

    /// <summary>
    /// Updates the free-spin counters before PostSpin reads them.
    /// </summary>
    public void ShowWinLinesCompletedMessage()
    {
        CalcFreeSpinCount();
        StartCoroutine(PostSpin());
    }

    /// <summary>
    /// Undoes the decrement made by the latest SpinStartMessage.
    /// </summary>
    public void ReturnFreeSpinValueBeforeDisconnect()
    {
        freeSpin = oldFreeSpin;
    }

    /// <summary>
    /// Clears the display and keeps the free-spin counter text during a series, then stops the risk
    /// wait sound and refreshes the info bar with the current total.
    /// </summary>
    private void SpinMessage()
    {
        Reset();

        if (!IsFreeSpin)
        {
            infobox.text = Localization.Get(goodLuckText);
        }

        StopRiskWait();
        OverrideInfoBar();
    }

    /// <summary>
    /// Hides line sprites after the frame ends, while line placeholders follow the active line
    /// count.
    /// </summary>
    private void MaxBetMessage()
    {
        DoWithDelay(new WaitForEndOfFrame(),()=>
        {
            ShowGameLines(false);
        });
    }

    /// <summary>
    /// Shows line sprites for the active line count after the frame ends.
    /// </summary>
    private void LinesMessage(int delta)
    {
        DoWithDelay(new WaitForEndOfFrame(), () =>
        {
            ShowGameLines(true);
        });
    }

    #endregion

    #region Coroutine invoke

    /// <summary>
    /// Runs action after delay on this component, so StopAllCoroutines or disabling the object
    /// cancels it before it runs.
    /// </summary>
    public void DoWithDelay(YieldInstruction delay, Action action)
    {
        StartCoroutine(Do(delay, action));
    }

    private IEnumerator Do(YieldInstruction delay, Action action)
    {
        yield return delay;
        action();
    }

    #endregion
}
