/*
 * Drives the decorations around the reels: pay-line markers, win frames, symbol overlays, the info
 * text and the win sounds. WinSymbolsMessage stores the symbol ids per cell, then each WinMessage
 * animates the winning cells and queues its line; Update cycles through the queued lines every
 * second, and ApplyWinInfo redraws one line's frame and score label. Reset on enable and at spin
 * start empties the queue and hides everything. PostSpin then shows the summed score and sets
 * IsDone. RiskSoundControler plays the risk-round sounds, and WinningIcon is one overlay per reel
 * cell that moves its sprites between sorting layers.
 */
using UnityEngine;
using System.Collections;
using UnitySlot;
using System.Collections.Generic;
using UnSlot = UnitySlot;

namespace SizzlingHotDeluxe
{
    public class ReelsDecor : MonoBehaviour
    {
        [SerializeField]
        private CurrentSlotInfo slotInfo;
        [SerializeField]
        private GameObject[] linesPl;
        [SerializeField]
        private UILabel   infobox;
        [SerializeField]
        private string    goodLuckText;
        [SerializeField]
        private string    creditsWonText;
        [SerializeField]
        private string    placeYourBetText;
        [SerializeField]
        private SpriteRenderer[] lines;
        [SerializeField]
        private Sprite[] frames;
        private SpriteRenderer currentLine;
        [SerializeField]
        private GameObject transparentBack;
        [SerializeField]
        private WinningIcon[] winningOverlay;

        /// <summary>
        /// reelsNum caps how many positions of a win line are walked.
        /// </summary>
        private const int reelsNum = 5, rowsNum = 3;

        private bool timerActive = false;
        private float time = 0f;

        [SerializeField]
        private LineScore lineScoreObject;

        private List<WMWinInfo> winLinesInfo = new List<WMWinInfo>();
        /// <summary>
        /// -1 means nothing is shown yet; the first increment gives index 0.
        /// </summary>
        private int currentInfoIndex = -1;
        /// <summary>
        /// Seconds each queued win line stays on screen before Update moves to the next.
        /// </summary>
        private float timer = 1f;
        private const int Scatter = 8;
        /// <summary>
        /// Sum of the WinMessage amounts for the current spin; PostSpin shows it and then zeroes
        /// it.
        /// </summary>
        private double totalScore;
        private List<WMWinInfo> infoList;
        /// <summary>
        /// Symbol id per cell, indexed like winningOverlay; info.symbols holds cell indices into
        /// it.
        /// </summary>
        private List<int> symbols = new List<int>();

        private void OnEnable()
        {
            Reset();
            infobox.text = Localization.Get(goodLuckText);
            StartCoroutine(PostEnable());

            SoundManager.Instance.Stop("risk:wait");
        }

        private IEnumerator PostEnable()
        {
            // The line count is read only after two frames; the loop is fixed at 5, so linesPl
            // needs at least 5 entries.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            var linesCount = GameState.CurrentGame.Lines;
            for (var i = 0; i < 5; i++)
            {
                linesPl[i].SetActive( i < linesCount );
            }
        }

        private void Update()
        {
            int count = winLinesInfo.Count;
            if (count > 0)
            {
                time += Time.deltaTime;
                if (time >= timer)
                {
                    time = 0f;
                    currentInfoIndex++;
                    // Wraps around the queue, e.g. with 3 lines the index goes 2 then 3 % 3 = 0,
                    // back to the first line.
                    currentInfoIndex %= count;
                    ApplyWinInfo(winLinesInfo[currentInfoIndex]);
                }
            }
        }

        private void Reset()
        {
            LogUtil.D("[ReelsDecor] Reset, timer active => " + timerActive);
            lineScoreObject.gameObject.SetActive(false);
            timerActive = false;
            currentInfoIndex = -1;
            winLinesInfo = new List<WMWinInfo>();
            // A full hide also stops the overlay animations and hides the line score label.
            HideAllFrames(true);
            transparentBack.SetActive(false);
        }

        public void ShowWinLinesCompletedMessage()
        {
            StartCoroutine(PostSpin());
        }

        private IEnumerator PostSpin()
        {
            // IsDone stays false while waiting; the one-second pause happens only if a line or
            // scatter paid.
            GameState.CurrentGame.IsDone = false;
            if (GameState.CurrentGame.WinLinesLength.Count > 0 || GameState.FreeGame.ScatterScore > 0)
            {
                yield return new WaitForSeconds(1f);
            }

            if (totalScore > 0)
            {
                ShowScore(totalScore);
            }
            // Cleared so the next spin's WinMessage calls sum from zero.
            totalScore = 0;

            if (GameState.CurrentGame.WinLines.Count == 0)
            {
                infobox.text = Localization.Get(placeYourBetText);
            }
            GameState.CurrentGame.IsDone = true;
        }

        public void WinSymbolsMessage(List<WMWinInfo> infoList)
        {
            // Logs the count of the previous list before it is replaced.
            LogUtil.D("[ReelDecor] infoList => " + (this.infoList ==  null ? 0 : this.infoList.Count));
            this.infoList = infoList;
            symbols = GameState.CurrentGame.ReelSymbols;
            // Partial hide strips the frames but keeps the overlay animations running.
            HideAllFrames();
        }

        /// <summary>
        /// For the first |winLinesCount| reels, the cell index from info.symbols picks the overlay
        /// and symbols[cell] picks the clip; e.g. a count of 3 animates the cells on reels 0, 1 and
        /// 2, and a negative count is treated like its absolute value.
        /// </summary>
        private void PlayWinAnimation(WMWinInfo info)
        {
            for (int i = 0; i < reelsNum; ++i)
            {
                if (i < Mathf.Abs(info.winLinesCount))
                {
                    var symbol = info.symbols[i];
                    winningOverlay[symbol].PlayWinClip(symbols[symbol]);
                    winningOverlay[symbol].Show();
                }
            }

            if (info.line == 0 && GameState.FreeGame.ScatterScore > 0)
            {
                for (int i = 0; i < symbols.Count; i++)
                {
                    if (symbols[i] == Scatter)
                    {
                        winningOverlay[i].PlayWinClip(symbols[i]);
                        winningOverlay[i].Show();
                    }
                }
            }
        }

        /// <summary>
        /// Writes this amount into the info bar's Win, replacing the value there rather than adding
        /// to it.
        /// </summary>
        private void ShowScore(double score)
        {
            infobox.text = string.Format(
                Localization.Get(creditsWonText), StringUtil.FormatMoney(score, false));

            var miBar = CommonHelper.SlotMenuInfoBar;
            miBar.Win = score;
        }

        /// <summary>
        /// The first win is shown at once; when win messages arrive in a row, currentInfoIndex
        /// keeps pointing at the entry just added, and Update continues the cycle from there.
        /// </summary>
        public void WinMessage(WMWinInfo info)
        {
            PlayWinAnimation(info);
            timerActive = true;
            winLinesInfo.Add(info);
            currentInfoIndex++;
            ApplyWinInfo(info);

            totalScore += info.amount;
            // The info bar shows this line's amount; the spin total is shown later by PostSpin.
            ShowScore(info.amount);

            transparentBack.SetActive(true);

            // The sound name is "win" plus the count, with 2 mapped to 3, e.g. 2 gives "win3" and
            // 4 gives "win4".
            var strWinSound = info.winLinesCount.ToString();
            if (info.winLinesCount == 2)
                strWinSound = "3";
            strWinSound = "win" + strWinSound;
            SoundManager.Instance.Play(strWinSound);
        }

        private void SpinMessage()
        {
            Reset();
            SoundManager.Instance.Stop("risk:wait");
            infobox.text = Localization.Get(goodLuckText);

            var miBar = CommonHelper.SlotMenuInfoBar;
            // Reset does not touch totalScore, so Win gets whatever PostSpin left, normally zero.
            miBar.Win = totalScore;
        }

        private void MaxBetMessage()
        {
            StartCoroutine(ShowGameLines(false));
        }

        /// <summary>
        /// delta is ignored; the lines are redrawn from the game state.
        /// </summary>
        private void LinesMessage(int delta)
        {
            StartCoroutine(ShowGameLines(true));
        }

        /// <summary>
        /// With showLines false every line sprite is hidden, but the markers for the active line
        /// count stay on; linesPl must be at least as long as lines.
        /// </summary>
        private IEnumerator ShowGameLines(bool showLines)
        {
            yield return new WaitForEndOfFrame();
            var count = GameState.CurrentGame.Lines;

            for(int i = 0; i < lines.Length; ++i) {
                lines[i].enabled = i < count && showLines;
                linesPl[i].SetActive(i < count);
            }
        }

        private void SpinStartMessage()
        {
            Reset();
            SoundManager.Instance.Play("reel:spin");
        }

        private void ApplyWinInfo(WMWinInfo info)
        {
            time = 0f;

            HideAllFrames();

            if (info.line > 0)
            {
                var frame = frames[info.line - 1];
                // This local shadows the field: it holds the line's cell indices, not symbol ids.
                var symbols = info.symbols;
                currentLine = lines[info.line - 1];
                currentLine.enabled = true;

                if(!lineScoreObject.gameObject.activeSelf)
                    lineScoreObject.gameObject.SetActive(true);

                lineScoreObject.Set(frame, StringUtil.FormatMoney(info.amount, false),
                                    winningOverlay[symbols[0]].transform);

                for(int i = 0; i < reelsNum; ++i)
                {
                    if (i < Mathf.Abs(info.winLinesCount))
                    {
                        winningOverlay[symbols[i]].ShowFrame(frame);
                    }
                }
            }
            else
            {
                if (!lineScoreObject.gameObject.activeSelf)
                    lineScoreObject.gameObject.SetActive(true);

                var single = true;
                var frame = frames[1];
                for (int i = 0; i < symbols.Count; i++)
                {
                    if (symbols[i] == Scatter)
                    {
                        winningOverlay[i].ShowFrame(frame);
                        if (single)
                        {
                            single = false;
                            lineScoreObject.Set(frame, StringUtil.FormatMoney(info.amount, false),
                                    winningOverlay[i].transform);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A full hide also hides the label and resets the overlays; a partial hide only removes
        /// frames and lowers sorting orders.
        /// </summary>
        private void HideAllFrames(bool full = false)
        {
            currentLine = null;
            if (full)
                lineScoreObject.gameObject.SetActive(false);

            foreach(var line in lines)
                line.enabled = false;
            
            foreach (var wOver in winningOverlay)
                if (full)
                    wOver.Hide();
                else
                    wOver.HideFrame();
        }
    }

    /// <summary>
    /// Unity calls OnEnable before Start on the first activation, so started skips "risk:start"
    /// then and plays it only on later re-enables.
    /// </summary>
    public class RiskSoundControler : MonoBehaviour
    {
        bool started;

        void Start()
        {
            started = true;
        }

        void OnEnable()
        {
            if (started)
                SoundManager.Instance.Play("risk:start");
        }

        IEnumerator PlayWaitSoundOnEnable() {
            yield return new WaitForEndOfFrame();
            SoundManager.Instance.Play("risk:wait");
        }

        public void DoubleNextStepMessage()
        {
            SoundManager.Instance.Play("risk:wait");
        }

        /// <summary>
        /// Stops the looping wait sound that DoubleNextStepMessage starts.
        /// </summary>
        public void PlayThrowSound()
        {
            SoundManager.Instance.Stop("risk:wait");
        }

        public void DoubleWinMessage()
        {
            SoundManager.Instance.Play("risk:win");
        }
    }

    /// <summary>
    /// Uses three sorting levels for background and icon: 2/4 at rest, 5/6 while the win clip
    /// plays, and 11/12 while framed; HideFrame uses Min, so it drops 11/12 back to 5/6 but leaves
    /// 2/4 unchanged.
    /// </summary>
    public class WinningIcon : MonoBehaviour
    {
        [SerializeField]
        private SpriteRenderer frameRenderer;
        [SerializeField]
        private SlotAnimationPlayer iconAnimationPlayer;
        [SerializeField]
        private SpriteRenderer blackBack;
        [SerializeField]
        private SpriteRenderer icon;

        public void PlayWinClip(int symbol)
        {
            // The clip starts only if nothing is animating, so repeated wins do not restart it.
            if (!iconAnimationPlayer.Animate)
            {
                iconAnimationPlayer.TryPlayClip(symbol.ToString() + ":win:overlay");
            }
            blackBack.sortingOrder = 5;
            icon.sortingOrder = 6;
        }

        public void Show()
        {
            icon.enabled = true;
            blackBack.enabled = true;
        }

        public void ShowFrame(Sprite frame)
        {
            frameRenderer.sprite = frame;
            blackBack.sortingOrder = 11;
            icon.sortingOrder = 12;
        }

        public void HideFrame()
        {
            frameRenderer.sprite = null;
            blackBack.sortingOrder = Mathf.Min(blackBack.sortingOrder, 5);
            icon.sortingOrder = Mathf.Min(icon.sortingOrder, 6);
        }

        public void Hide()
        {
            HideFrame();
            blackBack.sortingOrder = 2;
            icon.sortingOrder = 4;
            iconAnimationPlayer.Animate = false;
            // Clears the last animation frame so no symbol image lingers once Animate is off.
            iconAnimationPlayer.GetComponent<SpriteRenderer>().sprite = null;
        }
    }
}
