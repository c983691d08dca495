using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnitySlot;


namespace JustJewels
{
	/// <summary>
	/// Overall controller for all things decorative (win lines, frames,
    /// winning icons, info text and reel sounds).
	/// </summary>
public class ReelsDecor : MonoBehaviour 
{
    // Number of reels.
    const int reelsNum = 5;

    // Number of rows.
    const int rowsNum = 3;

    ///<summary>
    /// Info about the current bet amount.
    ///</summary>
    [SerializeField]
    private CurrentSlotInfo slotInfo;

    ///<summary>
    /// Pay line numbers shown beside the reels.
    ///</summary>
    [SerializeField]
    private GameObject[] linesPl;

    /// <summary>
    /// The info text line below the reels.
    /// </summary>
    [SerializeField]
    private UILabel infobox;

    /// <summary>
    /// Within this class, we add up the value of successive wins in a
    /// given game and display them all in the reel infobox at the same
    /// time at the end of the game.
    /// </summary>
    private double totalScore;

    /// <summary>
    /// Localization keys.
    /// </summary>
    [SerializeField]
    private string goodLuckText;

    [SerializeField]
    private string creditsWonText;

    [SerializeField]
    private string placeYourBetText;

    /// <summary>
    /// The win line currently highlighted.
    /// </summary>
    private SpriteRenderer currentLine = null;

    /// <summary>
    /// The pay line overlays.
    /// </summary>
    [SerializeField]
    private SpriteRenderer[] lines;

    /// <summary>
    /// The win lines in the reels currently displaying.
    /// </summary>
    private List<WMWinInfo> winLinesInfo = new List<WMWinInfo>();

    /// <summary>
    /// Frame sprites used to highlight the winning symbols, one per line.
    /// </summary> 
    [SerializeField]
    private Sprite[] frames;

    /// <summary>
    /// Backdrop shown while a win is displayed.
    /// </summary>
    [SerializeField]
    private GameObject transparentBack;

    // Overlay icons, one for each reel position.
    [SerializeField]
    private WinningIcon[] winningOverlay;
    int currentInfoIndex = -1;

    /// <summary>
    /// Interval in seconds between cycling the win lines.
    /// </summary>
    private float timer = 1f;
    private bool timerActive;

    ///<summary>
    /// Time elapsed since the current win line was shown.
    ///</summary>
    private float time = 0f;

    [SerializeField]
    private LineScore lineScoreObject;

    // Number of the scatter icon.
    private const int Scatter = 8;

    ///<summary>
    /// Win infos received for the current spin.
    ///</summary>
    private List<WMWinInfo> infoList;

    ///<summary>
    /// Initialize the decorations controller upon game start.
    ///</summary>
    void OnEnable()
    {
        // Set up the controller with blank objects for the winning lines.
        Reset();

        infobox.text = Localization.Get(goodLuckText);

        StartCoroutine(PostEnable());

        SoundManager.Instance.Stop ("risk:wait");
    }

    /// <summary>
    /// Shows the pay line numbers for the current game once the game
    /// initialization is complete.
    /// </summary>
    IEnumerator PostEnable()
    {
        // The two frame waits give other components time to set GameState.CurrentGame.Lines first.
        yield return new WaitForEndOfFrame();

        // Wait for the CurrentSlotInfo & LinesSwitcher objects to be initialized.
        yield return new WaitForEndOfFrame();

        // Only the first reelsNum line-number objects are toggled here, while ShowGameLines goes
        // through all of lines.
        int linesCount = GameState.CurrentGame.Lines;

        for (int i = 0; i < reelsNum; i++)
        {
            // Always display the pay line numbers for the current game.

            linesPl[i].SetActive(i < linesCount);
        }
    }

    /// <summary>
    /// Cycles through the win lines of the current spin.
    /// </summary>
    void Update()
    {
        int winLinesNum = winLinesInfo.Count;

        if (winLinesNum > 0)
        {
            time += Time.deltaTime;

            if (time >= timer)
            {
                time = 0f;

                currentInfoIndex++;
                // The modulo wraps the highlight back to the first line after the last one. The
                // interval restarts from zero after each change.
                currentInfoIndex = currentInfoIndex % winLinesNum;

                ApplyWinInfo(winLinesInfo[currentInfoIndex]);
            }
        }
    }

    /// <summary>
    /// Turns off the displayed "frame" for the wins.
    /// Clears the win line list so that the old win animations don't go
    /// on forever.
    /// </summary>
    private void Reset()
    {
        LogUtil.D("[ReelsDecor] Reset, timer active => " + timerActive);

        lineScoreObject.gameObject.SetActive(false);

        timerActive = false;
        currentInfoIndex = -1;
        // A new list is allocated, so Update stops cycling until the next WinMessage.
        winLinesInfo = new List<WMWinInfo>();
        HideAllFrames(true);

        transparentBack.SetActive(false);
    }
    
    public void ShowWinLinesCompletedMessage()
    {
        StartCoroutine(PostSpin());
    }

    IEnumerator PostSpin()
    {
        // IsDone stays false during the one-second pause so that other code can tell the result is
        // still being shown.
        GameState.CurrentGame.IsDone = false;

        if (GameState.CurrentGame.WinLinesLength.Count > 0 
	    || GameState.FreeGame.ScatterScore > 0)
        {
            yield return new WaitForSeconds(1f);            
        }
        
        if (totalScore > 0)
        {
            ShowScore(totalScore);
        }

        // The total is cleared after showing it, so the next spin starts from zero.
        totalScore = 0.0;
        if (GameState.CurrentGame.WinLines.Count == 0)
        {
            infobox.text = Localization.Get(placeYourBetText);
        }

        GameState.CurrentGame.IsDone = true;
    }

    public void WinSymbolsMessage(List<WMWinInfo> infoList)
    {
        // This logs the previous list, before the new one is assigned.
        LogUtil.D(string.Format("[ReelDecor] infoList => {0}", this.infoList == null ? 0 : this.infoList.Count));

        this.infoList = infoList;
        symbols = GameState.CurrentGame.ReelSymbols;

        HideAllFrames();
    }

    List<int> symbols = new List<int>();

    void PlayWinAnimation(WMWinInfo info)
    {
        for (int i = 0; i < reelsNum; i++)
        {
            // A negative winLinesCount appears to count from the right; only its size is used
            // here. A zero count on a paying line highlights the three middle positions, 1..3.
            int count = Mathf.Abs(info.winLinesCount);
            if (info.line != 0 && count == 0)
            {
                if (i < 3)
                {
                    // info.symbols holds indexes of reel positions, which index both
                    // winningOverlay and symbols.
                    int index = info.symbols[i + 1];
                    winningOverlay[index].PlayWinClip(symbols[index]);
                    winningOverlay[index].Show();
                }

                continue;
            }
            
            var lineSymbols = new List<int>(info.symbols);
            if (i >= count)
            {
                continue;
            }

            int symbol = lineSymbols[i];
            winningOverlay[symbol].PlayWinClip(symbols[symbol]);
            winningOverlay[symbol].Show();
        }

        if (info.line == 0 && GameState.FreeGame.ScatterScore > 0)
        {
            // Scatter wins come with line 0, so every reel position holding the scatter symbol
            // gets highlighted.
            for (int i = 0; i < symbols.Count; i++)
            {
                if (!symbols.Any())
                {
                    continue;
                }

                if (symbols[i] != Scatter)
                {
                    continue;
                }

                winningOverlay[i].PlayWinClip(symbols[i]);
                winningOverlay[i].Show();
            }
        }

        infoList = null;
    }

    /// <summary>
    /// Shows the won credits in the info box and the info bar.
    /// </summary>
    private void ShowScore(double score)
    {
        infobox.text = string.Format(
            Localization.Get(creditsWonText),
            StringUtil.FormatMoney(score));

        // This replaces the info bar win rather than adding to it; the running sum lives in
        // totalScore.
        CommonHelper.SlotMenuInfoBar.Win = score;
    }
    
    /// <summary>
    /// Executed when the player wins a game payout.
    /// </summary>
	public void WinMessage(WMWinInfo info)
    {
        PlayWinAnimation(info);
        
        timerActive = true;

        winLinesInfo.Add(info);
        // This keeps currentInfoIndex on the line just shown, so Update moves on to the next one.
        currentInfoIndex++;
        ApplyWinInfo(info);

        totalScore += info.amount;
        ShowScore(info.amount);

        transparentBack.SetActive(true);

        // Play different wins sound depending on how many symbols of the same type won on the line.
        // I.e. we play win3 sound when we have win of 3 symbols of the same kind.
        // Win 4 and 5 are sounds for wins of 4 and 5 symbols accordingly.
        int count = Mathf.Abs(info.winLinesCount);
        string soundName = count.ToString();
        // Counts below the minimum sequence use the 3-symbol sound. Scatter wins use the number of
        // scatters on screen instead, for example "win:3" for three scatters.
        if (count < WinMatrixSettings.MinSeqCountOf_WinLine)
        {
            soundName = "3";
        }
        else if (info.line == 0 && GameState.CurrentGame.ReelSymbols.Any())
        {
            soundName = GameState.CurrentGame.ReelSymbols.Count(x => x == Scatter).ToString();
        }

        soundName = "win:" + soundName;
        SoundManager.Instance.Play(soundName);
    }

    // Executed when a spin is requested: resets the decorations and
    // shows the accumulated win.
    private void SpinMessage()
    {
        Reset();
        
        SoundManager.Instance.Stop("risk:wait");

        infobox.text = Localization.Get(goodLuckText);
        CommonHelper.SlotMenuInfoBar.Win = totalScore;
    }

    /// <summary>
    /// Executed when the player has pressed the "Max Bet" button; hides the
    /// line overlays and updates the line numbers.
    /// </summary>
    private void MaxBetMessage()
    {
        StartCoroutine(ShowGameLines(false));
    }

    private void LinesMessage(int delta)
    {
        StartCoroutine(ShowGameLines(true));
    }

    /// <summary>
    /// Toggle whether the lines are showing as defined by <paramref name="showLines"/>.
    /// </summary>
    private IEnumerator ShowGameLines(bool showLines)
    {
        yield return new WaitForEndOfFrame();

        int count = GameState.CurrentGame.Lines;

        for (int i = 0; i < lines.Length; i++)
        {
            lines[i].enabled = (i < count) && showLines;
            // linesPl must have at least as many entries as lines.
            linesPl[i].SetActive(i < count);
        }
    }

    /// <summary>
    /// Function that clears everything and resets the text to it's
    /// default state once spin was pressed.
    /// </summary>
	private void SpinStartMessage()
    {
        Reset();

        SoundManager.Instance.Stop("risk:wait");

        infobox.text = Localization.Get(goodLuckText);

        SoundManager.Instance.Play("reel:spin");
    }

    /// <summary>
    /// The <paramref name="key"/> is 0..4 (the index of the reel in which they
    /// stopped. The reel are numbered 0..4 instead of 1..5).
    /// </summary>
    public void StopReelMessage(int key)
    {
        // Reel symbols are stored reel by reel, three rows each. Example: reel 2 covers indexes
        // 6..8.
        var scatterCount = GameState.CurrentGame.ReelSymbols.GetRange(3 * key, 3)
            .Count(x => x == Scatter);
        if (scatterCount > 0)
        {
            SoundManager.Instance.Play("reel:stop:scatter");
            SoundManager.Instance.Play("reel:stop:soft:" + key);
        }
        else
        {
            SoundManager.Instance.Play("reel:stop:" + key);
        }

        // Stop the sound when all the reels are stopped.
        if (key == 4) 
        {
            SoundManager.Instance.Stop ("reel:spin");
        }
    }

    /// <summary>
    /// Highlights the line and the symbols of the given win.
    /// </summary>
    private void ApplyWinInfo(WMWinInfo info)
    {
        time = 0f;
        HideAllFrames();

        // info.line == 0 for a scatter sprites.
        if (info.line > 0)
        {
            // Line numbers are 1-based, while frames and lines are 0-based.
            Sprite frame = frames[info.line - 1];
            int[] lineSymbols = info.symbols;

            currentLine = lines[info.line - 1];
            currentLine.enabled = true;

            if (!lineScoreObject.gameObject.activeSelf)
            {
                lineScoreObject.gameObject.SetActive(true);
            }

            // Convert into standard list.
            var symbolsList = new List<int>(lineSymbols);
            int index = 0;
            if (info.winLinesCount < 0)
            {
                // For a negative count the score label is anchored inside the run from the right.
                // Example: -3 gives index 2.
                index = reelsNum + info.winLinesCount;
            }

            if (info.winLinesCount == 0)
            {
                index = 1;
            }
            lineScoreObject.Set(
                frame,
                StringUtil.FormatMoney(info.amount),
                winningOverlay[symbolsList[index]].transform);

            for (int i = 0; i < reelsNum; i++)
            {
                if (i < Mathf.Abs(info.winLinesCount))
                {
                    winningOverlay[symbolsList[i]].ShowFrame(frame);
                }

                if (info.winLinesCount == 0 && i < 3)
                {
                    winningOverlay[symbolsList[i + 1]].ShowFrame(frame);
                }
            }

            return;
        }

        if (!lineScoreObject.gameObject.activeSelf)
        {
            lineScoreObject.gameObject.SetActive(true);
        }

        bool first = true;
        // Every scatter shares one frame. The score label sits on the first scatter, in reel
        // order.
        Sprite activeFrame = frames[1];
        for (int i = 0; i < symbols.Count; i++)
        {
            if (symbols[i] != Scatter)
            {
                continue;
            }

            winningOverlay[i].ShowFrame(activeFrame);
            if (first)
            {
                first = false;
                lineScoreObject.Set(
                    activeFrame,
                    StringUtil.FormatMoney(info.amount),
                    winningOverlay[i].transform);
            }
        }
    }

    /// <summary>
    /// Turns off all frames in the reel for showing the wins.
    /// </summary>
    /// <param name="full">Full switch off.</param>
    private void HideAllFrames(bool full = false)
    {
        // Do not show any winning lines.
        currentLine = null;

        if (full)
        {
            lineScoreObject.gameObject.SetActive(false);
        }

        foreach (SpriteRenderer line in lines)
        {
            line.enabled = false;
        }

        foreach (WinningIcon overlay in winningOverlay)
        {
            if (full)
            {
                overlay.Hide();
                continue;
            }

            overlay.HideFrame();
        }
    }

}

}
