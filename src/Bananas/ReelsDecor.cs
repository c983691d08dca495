/*
 * Drives the overlay on top of the reels: payline sprites, per-cell win frames and animations, the
 * info and win labels, and the free-spin series. Wins arrive one by one through WinMessage,
 * collect in winLinesInfo and are shown again in turn by Update, one each second. During a spin,
 * SpinStartMessage counts down the free spins. StopReelMessage takes a copy of the reel symbols.
 * ShowWinLinesCompletedMessage then adds any new free spins and starts PostSpin, which plays the
 * start or end animation of a series and raises GameState.CurrentGame.IsDone once it is finished.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using UnitySlot;

namespace Bananas
{
    public class ReelsDecor : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] linesPl;

        [SerializeField]
        private UILabel topTableLabel;

        /// <summary>
        /// The payline sprite lit by ApplyWinInfo, so that HideAllFrames can switch it off and
        /// clear it.
        /// </summary>
        private SpriteRenderer currentLine;
        /// <summary>
        /// Indexed by payline number minus one. ShowGameLines uses the same index on linesPl, so
        /// linesPl must be at least as long as this array.
        /// </summary>
        [SerializeField]
        private SpriteRenderer[] lines;
        [SerializeField]
        private Sprite[] frames;

        [SerializeField]
        private WinningIcon[] winningOverlay;

        /// <summary>
        /// Caps how many cells of one win are framed or animated.
        /// </summary>
        private const int reelsNum = 5;
        private const int rowsNum = 3;

        private bool timerActive;
        private float time;

        private CurrentSlotInfo slotInfo;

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
        /// Free spins left in the current series. The series starts and ends on the first and last
        /// flags, and totalScore is the sum won across it.
        /// </summary>
        private int freespin;
        /// <summary>
        /// The count from just before SpinStartMessage decrements it, so
        /// ReturnFreeSpinValueBeforeDisconnect can put it back.
        /// </summary>
        private int oldFreespin;
        /// <summary>
        /// Total spins awarded in the series, used for the "x of y" text.
        /// </summary>
        private int freespinFullCount;
        private bool first;
        private bool last;
        private double totalScore;

        [SerializeField]
        private string goodLuckText;

        [SerializeField]
        private string creditsWonText;

        [SerializeField]
        private string placeYourBetText;

        [SerializeField]
        private string freespinOfText;

        [SerializeField]
        private GameObject transparentBack;

        /// <summary>
        /// Wins shown so far in this spin. Update cycles through them, and Reset replaces the list.
        /// </summary>
        private List<WMWinInfo> winLinesInfo = new List<WMWinInfo>();
        private List<WMWinInfo> infoList;

        /// <summary>
        /// Starts at -1 so the first WinMessage increments it to 0, the index of the win it just
        /// added.
        /// </summary>
        private int currentInfoIndex = -1;
        /// <summary>
        /// Seconds each win stays on screen before Update moves to the next.
        /// </summary>
        private float timer = 1f;

        /// <summary>
        /// A copy of the symbols from the last stop, laid out in the same cell order as
        /// winningOverlay.
        /// </summary>
        private List<int> reelSymbols = new List<int>();

        void Start()
        {
            // The scene needs an object tagged SlotContainer that carries CurrentSlotInfo.
            var slotMachine = GameObject.FindGameObjectWithTag("SlotContainer");
            slotInfo = slotMachine.GetComponent<CurrentSlotInfo>();

            HideAllFrames(true);
            LogUtil.D("[ReelsDecor] slotInfo => " + slotInfo);
        }

        /// <summary>
        /// Puts everything back to the idle state at once. StopAllCoroutines also stops any pending
        /// PostSpin, so IsDone is set here at the end instead of there.
        /// </summary>
        private void CloseFreeSpinMessage()
        {
            infobox.text = Localization.Get(goodLuckText);

            freespin = 0;
            first = false;
            last = false;
            CommonHelper.SlotMenuInfoBar.Win = 0;

            StopAllCoroutines();
            CancelInvoke();

            HideAllFrames(true);
            topTableLabel.text = string.Empty;

            infoList = null;
            currentInfoIndex = -1;
            winLinesInfo = new List<WMWinInfo>();

            timerActive = false;
            time = 0;

            topObject.SetActive(false);
            centerInfoObject.SetActive(false);
            centerInfoTextObject.SetActive(false);
            centerWinTextObject.SetActive(false);
            bigWin.text = string.Empty;

            freespinFullCount = 0;
            totalScore = 0;

            transparentBack.SetActive(false);

            SoundManager.Instance.Stop("freespin:start");
            SoundManager.Instance.Stop("freespin:end");

            GameState.CurrentGame.IsDone = true;
        }

        /// <summary>
        /// Ignores key and copies the whole current symbol list on every reel stop, so after the
        /// last reel the copy holds the final result.
        /// </summary>
        public void StopReelMessage(int key)
        {
            reelSymbols.Clear();
            reelSymbols.AddRange(GameState.CurrentGame.ReelSymbols);
        }

        /// <summary>
        /// Clears the win display but keeps totalScore on the labels. Within a free-spin series the
        /// total carries over; outside one, PostSpin has already reset it to 0.
        /// </summary>
        private void SpinMessage()
        {
            Reset();

            // During a series, and on its last spin, the infobox keeps the "x of y" text that
            // SpinStartMessage wrote.
            if (freespin <= 0 && !last)
                infobox.text = Localization.Get(goodLuckText);

            SoundManager.Instance.Stop("risk:wait");

            topTableLabel.text = StringUtil.FormatMoney(totalScore);
            CommonHelper.SlotMenuInfoBar.Win = totalScore;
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
        /// Waits for the end of the frame before reading the line count. Placards are shown for the
        /// first count lines either way, while the line sprites themselves are lit only when
        /// showLines is true, so MaxBetMessage shows placards without lines.
        /// </summary>
        private IEnumerator ShowGameLines(bool showLines)
        {
            yield return new WaitForEndOfFrame();

            var count = GameState.CurrentGame.Lines;
            for(int i = 0; i < lines.Length; i++)
            {
                lines[i].enabled = i < count && showLines;
                linesPl[i].SetActive(i < count);
            }
        }

        public void WinSymbolsMessage(List<WMWinInfo> infoList)
        {
            // Logs the count of the previous list, before it is replaced.
            LogUtil.D("[ReelDecor] infoList => " + (this.infoList == null ? 0 : this.infoList.Count));
            this.infoList = infoList;
            HideAllFrames();
        }

        /// <summary>
        /// Animates the first |winLinesCount| cells listed in info.symbols, capped at reelsNum; for
        /// example, winLinesCount -3 animates symbols[0..2]. A win with no line count and a
        /// positive ScatterScore instead animates every cell holding symbol 13, without calling
        /// Show.
        /// </summary>
        private void PlayWinAnimation(WMWinInfo info)
        {
            for (int i = 0; i < reelsNum; i++)
            {
                if (i < Mathf.Abs(info.winLinesCount))
                {
                    int reelIndex = info.symbols[i];
                    int symbol = reelSymbols[reelIndex];

                    winningOverlay[reelIndex].PlayWinClip(symbol);
                    winningOverlay[reelIndex].Show();
                }
            }

            if (info.winLinesCount == 0 && GameState.FreeGame.ScatterScore > 0)
            {
                for (int i = 0; i < reelSymbols.Count; i++)
                {
                    int symbol = reelSymbols[i];
                    if (symbol == 13)
                    {
                        winningOverlay[i].PlayWinClip(symbol);
                    }
                }
            }
        }

        /// <summary>
        /// Shows a new win at once: it plays its animation, appends it, points currentInfoIndex at
        /// it and adds its amount to the running total. The sound event follows the count, e.g.
        /// winLinesCount 3 plays "win:3".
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
                totalScore += info.amount;
                topTableLabel.text = StringUtil.FormatMoney(totalScore);
                infobox.text = string.Format(Localization.Get(creditsWonText), StringUtil.FormatMoney(info.amount));
                CommonHelper.SlotMenuInfoBar.Win = totalScore;
            }
            ApplyWinInfo(info);
            SoundManager.Instance.Play("win:" + info.winLinesCount);
        }

        /// <summary>
        /// With three wins listed and the index at 2, the next tick gives (2 + 1) % 3 = 0 and shows
        /// the first win again. ApplyWinInfo also sets time back to 0, so a fresh WinMessage
        /// restarts the one-second wait.
        /// </summary>
        void Update()
        {
            var count = winLinesInfo.Count;
            if (count > 0)
            {
                time += Time.deltaTime;
                if (time >= timer)
                {
                    time = 0f;
                    currentInfoIndex++;
                    currentInfoIndex = currentInfoIndex % count;
                    ApplyWinInfo(winLinesInfo[currentInfoIndex]);
                }
            }
        }

        /// <summary>
        /// Three or more cells holding symbol 13 award 45 spins. first is set only when no series
        /// was running, so a retrigger during a series just adds to both counters.
        /// </summary>
        private void CalcFreeSpinCount()
        {
            var N = reelSymbols.Count(x => x == 13);
            var newSpins = N >= 3 ? 45 : 0;

            first = freespin == 0 && newSpins > 0;
            freespin += newSpins;
            freespinFullCount += newSpins;

            // The trigger came on the last spin of a series, where freespin was 0 and last was
            // set. Clearing both flags skips both the end and the intro animations; for example,
            // freespinFullCount goes from 45 to 90 and the count goes on as "46 of 90".
            if (last && first)
                last = first = false;
        }

        /// <summary>
        /// Shows the centre intro panel for 2.5 s, then brings up the top panel and holds for 2 s
        /// more.
        /// </summary>
        private IEnumerator FirstFreeSpinAnimation()
        {
            SoundManager.Instance.Play("freespin:start");

            centerInfoTextObject.SetActive(true);
            centerWinTextObject.SetActive(false);
            centerInfoObject.SetActive(true);
            yield return new WaitForSeconds(2.5f);
            centerInfoObject.SetActive(false);
            topObject.SetActive(true);
            yield return new WaitForSeconds(2f);
        }

        /// <summary>
        /// Shows the series total in bigWin for 3 s, then hides the panels and resets the series
        /// counters.
        /// </summary>
        private IEnumerator AnimateEndFreeGame()
        {
            SoundManager.Instance.Play("freespin:end");

            Reset();

            bigWin.text = StringUtil.FormatMoney(totalScore);

            centerInfoTextObject.SetActive(false);
            centerInfoObject.SetActive(true);
            centerWinTextObject.SetActive(true);
            yield return new WaitForSeconds(3f);
            topObject.SetActive(false);
            centerInfoObject.SetActive(false);
            bigWin.text = string.Empty;

            freespinFullCount = 0;
            totalScore = 0;
        }

        /// <summary>
        /// The intro plays only for a fresh series. Otherwise last is cleared before the end
        /// animation, so a later PostSpin cannot play it a second time. Both paths end with a 1 s
        /// pause.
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
                var currentLast = last;

                if (currentLast)
                    last = false;

                if (currentLast)
                {
                    var animateEndFreeGame = StartCoroutine(AnimateEndFreeGame());
                    yield return animateEndFreeGame;
                }
            }

            yield return new WaitForSeconds(1f);
        }

        /// <summary>
        /// PostEnable waits two frames before reading the line count for the placards.
        /// </summary>
        void OnEnable()
        {
            Reset();

            infobox.text = Localization.Get(goodLuckText);

            StartCoroutine(PostEnable());
            SoundManager.Instance.Stop("risk:wait");
        }

        IEnumerator PostEnable()
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            var linesCount = GameState.CurrentGame.Lines;
            for (int i = 0; i < linesPl.Length; i++)
                linesPl[i].SetActive(i < linesCount);
        }

        /// <summary>
        /// Unity's editor also calls a method with this name when the component is added or reset.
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

        /// <summary>
        /// For example, with 45 awarded and 45 left, the count drops to 44 and the text reads "1 of
        /// 45". When the count reaches 0, last is set and the text reads "45 of 45".
        /// </summary>
        private void SpinStartMessage()
        {
            oldFreespin = freespin;
            Reset();

            if (freespin > 0)
            {
                freespin--;

                if (freespin == 0)
                    last = true;

                infobox.text = string.Format(Localization.Get(freespinOfText), freespinFullCount - freespin, freespinFullCount);
            }
            else
                infobox.text = Localization.Get(goodLuckText);
        }

        /// <summary>
        /// CalcFreeSpinCount must run before PostSpin, because PostSpin branches on freespin and
        /// last.
        /// </summary>
        public void ShowWinLinesCompletedMessage()
        {
            if (totalScore > 0)
                infobox.text = string.Format(Localization.Get(creditsWonText), StringUtil.FormatMoney(totalScore));

            CalcFreeSpinCount();
            StartCoroutine(PostSpin());
        }

        public void ReturnFreeSpinValueBeforeDisconnect()
        {
            freespin = oldFreespin;
        }

        /// <summary>
        /// IsDone stays false until the end, so nothing else sees the spin as finished during the
        /// pauses and animations. There is a 1 s pause after any win, then either the free-spin
        /// branch runs, or the total resets and the bet prompt appears when nothing was won.
        /// </summary>
        IEnumerator PostSpin()
        {
            GameState.CurrentGame.IsDone = false;

            if (GameState.CurrentGame.WinLinesLength.Count > 0 || GameState.FreeGame.ScatterScore > 0)
            {
                yield return new WaitForSeconds(1f);
            }

            if (freespin > 0 || last)
            {
                HideAllFrames(true);
                winLinesInfo.Clear();
                CommonHelper.SlotController.SlotLinesManager.ResetState();

                StartCoroutine(OverrideInfoBar());

                Coroutine spin = StartCoroutine(FreeSpin());
                yield return spin;
            }
            else
            {
                totalScore = 0;
                if (GameState.CurrentGame.WinLines.Count == 0 && GameState.FreeGame.ScatterScore == 0)
                    infobox.text = Localization.Get(placeYourBetText);
            }

            GameState.CurrentGame.IsDone = true;
        }

        /// <summary>
        /// Rewrites the labels at the end of the frame with the series total.
        /// </summary>
        IEnumerator OverrideInfoBar()
        {
            yield return new WaitForEndOfFrame();
            topTableLabel.text = StringUtil.FormatMoney(totalScore);
            CommonHelper.SlotMenuInfoBar.Win = totalScore;
        }

        private void ApplyWinInfo(WMWinInfo info)
        {
            time = 0;

            HideAllFrames();

            if (info.line > 0)
            {
                var frame = frames[info.line - 1];
                var symbols = info.symbols;
                currentLine = lines[info.line - 1];
                currentLine.enabled = true;

                for (int i = 0; i < reelsNum; i++)
                {
                    if (i < Mathf.Abs(info.winLinesCount))
                    {
                        winningOverlay[symbols[i]].ShowFrame(frame);
                    }
                }
            }
            else
            {
                var frame = frames[1];
                for (int i = 0; i < reelSymbols.Count; i++)
                {
                    int symbol = reelSymbols[i];
                    if (symbol == 13)
                    {
                        winningOverlay[i].ShowFrame(frame);
                    }
                }
            }
        }

        /// <summary>
        /// When full is true, each overlay is hidden completely (layering and animation reset);
        /// otherwise only its frame is removed.
        /// </summary>
        void HideAllFrames(bool full = false)
        {
            if (currentLine != null)
            {
                currentLine.enabled = false;
                currentLine = null;
            }

            foreach (var item in lines)
                item.enabled = false;

            foreach (var item in winningOverlay)
            {
                if (full)
                    item.Hide();
                else
                    item.HideFrame();
            }
        }
    }
}
