/*
 * Drives the reel-area effects of a five-reel slot: reel-stop sounds, payline display, win
 * highlights, the info text, the win total and a free-spin series. Wins arrive one at a time
 * through WinMessage, which animates the cells, adds the amount to totalScore and queues the line
 * in winLinesInfo; Update then cycles the queued lines once per second. SpinStartMessage,
 * CalcFreeSpinCount and PostSpin share the free-spin counters (freespin, freespinFullCount, first,
 * last) that decide when the start and end banners play. PostSpin marks
 * GameState.CurrentGame.IsDone false while it runs and true when it finishes; CloseFreeSpinMessage
 * also sets it true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnitySlot;

namespace OliversBar
{
    public class ReelsDecor : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] linesPl;
        [SerializeField]
        private GameObject freespinCenterInfoBack;
        [SerializeField]
        private GameObject freespinCenterStartInfo;
        [SerializeField]
        private GameObject freespinTop;

        /// <summary>
        /// The payline sprite that ApplyWinInfo enabled most recently; HideAllFrames disables it
        /// and clears the reference.
        /// </summary>
        private SpriteRenderer currentLine;

        [SerializeField]
        private SpriteRenderer[] lines;

        [SerializeField]
        private Sprite[] frames;

        [SerializeField]
        private WinningIcon[] winningOverlay;

        [SerializeField]
        private LineScore lineScoreObject;

        /// <summary>
        /// Reel cells are stored reel by reel, three per reel, as StopReelMessage's GetRange(3 *
        /// key, 3) shows, so reel 2 owns cells 6, 7 and 8.
        /// </summary>
        private const int reelsNum = 5;
        private const int rowsNum = 3;

        [SerializeField]
        private GameObject transparentBack;

        private bool timerActive;
        private float time;
        private CurrentSlotInfo slotInfo;

        [SerializeField]
        private UILabel infobox;

        [SerializeField]
        private GameObject bigWinTextGameObject;

        [SerializeField]
        private UILabel bigWin;


        /// <summary>
        /// Free spins still to play; SpinStartMessage decrements it at the start of each free spin.
        /// </summary>
        private int freespin;

        /// <summary>
        /// Value of freespin just before SpinStartMessage's decrement, which
        /// ReturnFreeSpinValueBeforeDisconnect writes back.
        /// </summary>
        private int oldFreespin;

        /// <summary>
        /// Spins awarded in the current series, including retriggers; used as the "of" total in the
        /// free-spin text.
        /// </summary>
        private int freespinFullCount;

        /// <summary>
        /// Set by CalcFreeSpinCount when a series begins from zero, and it selects the start banner
        /// in FreeSpin.
        /// </summary>
        private bool first;

        /// <summary>
        /// Set when the last free spin starts, and it selects the end banner in FreeSpin.
        /// </summary>
        private bool last;

        /// <summary>
        /// Sum of WinMessage amounts. PostSpin zeroes it after a normal spin, but during free spins
        /// it grows until AnimateEndFreeGame shows it and resets it.
        /// </summary>
        private double totalScore;

        private RewardInfo rewardInfo = new RewardInfo();

        [SerializeField]
        private string goodLuckText;

        [SerializeField]
        private string creditsWonText;

        [SerializeField]
        private string placeYourBetText;

        [SerializeField]
        private string freespinOfText;

        /// <summary>
        /// Index into winLinesInfo of the line on screen; -1 means none, so the first increment
        /// lands on 0.
        /// </summary>
        private int currentInfoIndex = -1;

        private List<WMWinInfo> infoList;
        private List<WMWinInfo> winLinesInfo = new List<WMWinInfo>();

        /// <summary>
        /// Seconds each queued win line stays on screen before Update moves to the next one.
        /// </summary>
        private float timer = 1f;

        /// <summary>
        /// Reel symbols taken in WinSymbolsMessage; ApplyWinInfo's non-line branch scans it for
        /// symbol 15.
        /// </summary>
        private List<int> symbols = new List<int>();

        /// <summary>
        /// Tears down every piece of spin, win and free-spin state and hides all panels, leaving
        /// the decor as it is after a fresh start with the game marked done.
        /// </summary>
        private void CloseFreeSpinMessage()
        {
            infobox.text = Localization.Get(goodLuckText);
            freespin = 0;
            first = false;
            last = false;
            CommonHelper.SlotMenuInfoBar.Win = 0d;
            // Stopping coroutines and pending invokes keeps a running PostSpin or banner from
            // reopening panels after this reset.
            StopAllCoroutines();
            CancelInvoke();
            HideAllFrames(true);
            infoList = null;
            currentInfoIndex = -1;
            winLinesInfo = new List<WMWinInfo>();
            timerActive = false;
            time = 0f;
            totalScore = 0.0;
            transparentBack.SetActive(false);
            freespinCenterInfoBack.SetActive(false);
            freespinCenterStartInfo.SetActive(false);
            freespinTop.SetActive(false);
            bigWinTextGameObject.SetActive(false);
            bigWin.text = string.Empty;
            freespinFullCount = 0;
            symbols = new List<int>();
            UnitySlot.GameState.CurrentGame.IsDone = true;
        }

        // Use this for initialization
        void Start()
        {
            var slotContainer = GameObject.FindGameObjectWithTag("SlotContainer");
            slotInfo = slotContainer.GetComponent<CurrentSlotInfo>();
            freespinCenterInfoBack.SetActive(false);
            freespinTop.SetActive(false);
            HideAllFrames(true);
            bigWinTextGameObject.SetActive(false);
            freespinCenterStartInfo.SetActive(false);
        }


        /// <summary>
        /// Outside free spins, plays a stop sound for reel key; it is "scatter" if any of that
        /// reel's three cells holds symbol 15. For key 1 the cells checked are 3, 4 and 5.
        /// </summary>
        public void StopReelMessage(int key)
        {
            if (freespin <= 0 && !last)
            {
                var scatterCount = GameState.CurrentGame.ReelSymbols.GetRange(3 * key, 3).Count(x => x == 15);
                var isScatter = scatterCount > 0;
                UnitySlot.SoundManager.Instance.Play(isScatter ? "scatter" : "reel:stop");
                // Key 4 is the last of the five reels, so the looping spin sound ends there.
                if (key == 4)
                {
                    UnitySlot.SoundManager.Instance.Stop("reel:spin");
                }
            }
        }

        /// <summary>
        /// Clears the win display at spin start and shows the greeting only outside free spins. The
        /// info bar keeps totalScore, so a free-spin series still shows its running total.
        /// </summary>
        private void SpinMessage()
        {
            Reset();
            if (freespin <= 0 && !last)
            {
                infobox.text = Localization.Get(goodLuckText);
            }
            SoundManager.Instance.Stop("risk:wait");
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
        /// Runs after the frame ends, then shows the markers of the first Lines paylines, and also
        /// their line sprites when showLines is true. With Lines = 5, indices 0 to 4 are turned on
        /// and the rest are turned off.
        /// </summary>
        private IEnumerator ShowGameLines(bool showLines)
        {
            yield return new WaitForEndOfFrame();
            int count = GameState.CurrentGame.Lines;
            for (int i = 0; i < lines.Length; ++i)
            {
                lines[i].enabled = i < count && showLines;
                linesPl[i].SetActive(i < count ? true : false);
            }
        }


        /// <summary>
        /// Stores the spin's win list and reel symbols. The non-full HideAllFrames removes frames
        /// and line sprites but leaves overlays that are already shown.
        /// </summary>
        public void WinSymbolsMessage(List<WMWinInfo> infoList)
        {
            LogUtil.D("[ReelDecor] infoList => " + (this.infoList == null ? 0 : this.infoList.Count));
            LogUtil.D("[ReelDecor] rewardInfo => " + rewardInfo);

            this.infoList = infoList;
            symbols = GameState.CurrentGame.ReelSymbols;
            HideAllFrames();
        }

        /// <summary>
        /// Animates the first |winLinesCount| cells of the win. info.symbols holds cell indices, so
        /// each index is used for both ReelSymbols and winningOverlay.
        /// </summary>
        void PlayWinAnimation(WMWinInfo info)
        {
            for (int i = 0; i < reelsNum; ++i)
            {
                if (i < Mathf.Abs(info.winLinesCount))
                {
                    var symbolIndex = info.symbols[i];
                    var symbol = GameState.CurrentGame.ReelSymbols[symbolIndex];
                    winningOverlay[symbolIndex].PlayWinClip(symbol);
                    winningOverlay[symbolIndex].Show();
                }
            }
            if (info.line == 0 && GameState.FreeGame.ScatterScore > 0)
            {
                for (int i = 0; i < GameState.CurrentGame.ReelSymbols.Count; ++i)
                {
                    if (GameState.CurrentGame.ReelSymbols[i] == 15)
                    {
                        winningOverlay[i].PlayWinClip(GameState.CurrentGame.ReelSymbols[i]);
                        winningOverlay[i].Show();
                    }
                }
            }
        }

        /// <summary>
        /// Handles one win. It animates the cells, queues the win for cycling, plays "win:" plus
        /// the symbol count (for example "win:3") for payline wins, adds the amount to totalScore,
        /// and shows this win at once.
        /// </summary>
        public void WinMessage(WMWinInfo info)
        {
            PlayWinAnimation(info);
            timerActive = true;
            winLinesInfo.Add(info);
            if (info.line != 0)
            {
                var sound = info.winLinesCount.ToString();
                sound = "win:" + sound;
                UnitySlot.SoundManager.Instance.Play(sound);
            }
            // Points the index at this newest entry so Update moves on from it. With a single
            // entry, 0 stays 0 because (0 + 1) % 1 = 0.
            currentInfoIndex++;
            var currentInfo = info;
            var money = currentInfo.amount;
            totalScore += money;
            infobox.text = string.Format(Localization.Get(creditsWonText), StringUtil.FormatMoney(money, false));
            CommonHelper.SlotMenuInfoBar.Win = totalScore;
            ApplyWinInfo(currentInfo);
            transparentBack.SetActive(true);
        }

        /// <summary>
        /// Once any win is queued, moves to the next queued line every timer seconds, wrapping
        /// around. With three entries and index 2, the next index is 3 % 3 = 0. ApplyWinInfo sets
        /// time to zero, so a new win restarts the interval.
        /// </summary>
        private void Update()
        {
            int count = winLinesInfo.Count;
            if (count > 0)
            {
                time += Time.deltaTime;
                if (time >= timer)
                {
                    time = 0f;
                    ++currentInfoIndex;
                    currentInfoIndex = currentInfoIndex % count;
                    ApplyWinInfo(winLinesInfo[currentInfoIndex]);
                }
            }
        }

        /// <summary>
        /// Three or more symbol-15 cells anywhere add 20 free spins. Starting from freespin 0 with
        /// 3 of them: first becomes true, and both freespin and freespinFullCount become 20.
        /// </summary>
        private void CalcFreeSpinCount()
        {
            var scatterCount = GameState.CurrentGame.ReelSymbols.Count(i => i == 15);
            var newFreespin = scatterCount >= 3 ? 20 : 0;
            first = freespin == 0 && newFreespin > 0;
            freespin += newFreespin;
            freespinFullCount += newFreespin;
            // A retrigger on the final spin has freespin already at 0, so both flags are set.
            // Clearing both continues the series without showing either the start or the end
            // banner.
            if (last && first)
            {
                last = first = false;
            }
        }

        /// <summary>
        /// Starts the free-spin music and shows the start banner for 2.5 s. It then hides the
        /// centre panels but leaves the top panel up, and waits 0.8 s more before finishing.
        /// </summary>
        IEnumerator FirstFreeSpinAnimation()
        {
            SoundManager.Instance.Play("freespin:background");
            freespinCenterInfoBack.SetActive(true);
            freespinTop.SetActive(true);
            freespinCenterStartInfo.SetActive(true);
            yield return new WaitForSeconds(2.5f);
            freespinCenterStartInfo.SetActive(false);
            freespinCenterInfoBack.SetActive(false);
            yield return new WaitForSeconds(.8f);
        }

        /// <summary>
        /// Swaps the music, refills the reels from slotInfo.icons and shows the series total for 3
        /// s. It then hides the panels and zeroes both the series count and totalScore.
        /// </summary>
        IEnumerator AnimateEndFreeGame()
        {
            SoundManager.Instance.Stop("freespin:background");
            SoundManager.Instance.Play("freespin:end");

            CommonHelper.SlotController.SlotReelsManager.FillIcons(slotInfo.icons);
            CommonHelper.SlotController.SlotReelsManager.RedrawReels();
            Reset();
            freespinTop.SetActive(true);
            freespinCenterInfoBack.SetActive(true);
            bigWin.text = StringUtil.FormatMoney(totalScore, false);
            bigWinTextGameObject.SetActive(true);
            yield return new WaitForSeconds(3f);
            bigWin.text = string.Empty;
            bigWinTextGameObject.SetActive(false);
            freespinTop.SetActive(false);
            freespinCenterInfoBack.SetActive(false);
            freespinFullCount = 0;
            totalScore = 0.0;
        }

        /// <summary>
        /// Plays the start banner on the first spin of a series or the end banner after the last
        /// one, then waits one more second. The caller yields on it, so IsDone stays false until it
        /// ends.
        /// </summary>
        IEnumerator FreeSpin()
        {
            if (first && !last)
            {
                Coroutine firstFreeSpinAnimation = StartCoroutine(FirstFreeSpinAnimation());
                yield return firstFreeSpinAnimation;
            }
            else
            {
                // last is cleared before the end banner plays, so no later PostSpin shows it
                // again.
                bool isLast = last;
                if (isLast)
                {
                    last = false;
                }
                if (isLast)
                {
                    Coroutine animateEndFreeGame = StartCoroutine(AnimateEndFreeGame());
                    yield return animateEndFreeGame;
                }
            }
            yield return new WaitForSeconds(1f);
        }

        /// <summary>
        /// Each time the object is enabled, clears the win display, shows the greeting and
        /// refreshes the payline markers two frames later.
        /// </summary>
        private void OnEnable()
        {
            Reset();
            infobox.text = Localization.Get(goodLuckText);
            StartCoroutine(PostEnable());
            SoundManager.Instance.Stop("risk:wait");
        }

        /// <summary>
        /// Waits two frame ends before reading Lines, then shows a marker for each active payline.
        /// </summary>
        IEnumerator PostEnable()
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            int linesCount = GameState.CurrentGame.Lines;
            for (int i = 0; i < lines.Length; ++i)
            {
                linesPl[i].SetActive(i < linesCount ? true : false);
            }
        }

        /// <summary>
        /// Clears only the win cycling and highlights; totalScore and the free-spin counters
        /// survive it.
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
        /// Stores freespin before using up one free spin. Reaching 0 marks the last spin. The text
        /// shows spins played out of spins awarded: with 20 awarded and 19 left it reads 1 of 20
        /// via freespinOfText.
        /// </summary>
        private void SpinStartMessage()
        {
            oldFreespin = freespin;
            Reset();

            if (freespin > 0)
            {
                --freespin;
                if (freespin == 0)
                {
                    last = true;
                }
                infobox.text = string.Format(Localization.Get(freespinOfText), freespinFullCount - freespin, freespinFullCount);
            }
            else
            {
                SoundManager.Instance.Play("reel:spin");
                infobox.text = Localization.Get(goodLuckText);
            }
        }

        /// <summary>
        /// CalcFreeSpinCount has to run first, because PostSpin reads the freespin and last values
        /// it updates.
        /// </summary>
        public void ShowWinLinesCompletedMessage()
        {
            CalcFreeSpinCount();
            StartCoroutine(PostSpin());
        }

        public void ReturnFreeSpinValueBeforeDisconnect()
        {
            freespin = oldFreespin;
        }

        /// <summary>
        /// Pauses 1 s when there was any win so it can be seen, then shows the total. Inside a
        /// series it clears the win lines and runs FreeSpin; otherwise it resets the total and asks
        /// for a bet if nothing won.
        /// </summary>
        IEnumerator PostSpin()
        {
            GameState.CurrentGame.IsDone = false;
            if (GameState.CurrentGame.WinLinesLength.Count > 0 || GameState.FreeGame.ScatterScore > 0)
            {
                yield return new WaitForSeconds(1);
            }
            if (totalScore > 0)
            {
                infobox.text = string.Format(Localization.Get(creditsWonText), StringUtil.FormatMoney(totalScore, false));
            }

            // During a series the win display is cleared at once, so the next free spin starts
            // without old highlights; the info bar total is written again a frame later.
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
                // Only a normal spin discards the total here; in a series AnimateEndFreeGame does
                // it.
                totalScore = 0.0;
                if (GameState.CurrentGame.WinLines.Count == 0)
                {
                    infobox.text = Localization.Get(placeYourBetText);
                }
            }
            GameState.CurrentGame.IsDone = true;
        }

        /// <summary>
        /// Writes the series total back to the info bar after the current frame ends.
        /// </summary>
        IEnumerator OverrideInfoBar()
        {
            yield return new WaitForEndOfFrame();
            CommonHelper.SlotMenuInfoBar.Win = totalScore;
        }

        /// <summary>
        /// Shows one queued win. A payline win lights its line sprite, shows the score label at its
        /// first cell and frames |winLinesCount| cells. Any other win frames every symbol-15 cell
        /// in the stored symbols.
        /// </summary>
        void ApplyWinInfo(WMWinInfo info)
        {
            time = 0f;
            HideAllFrames();
            if (info.line > 0)
            {
                var frame = frames[info.line - 1];
                int[] symbols = info.symbols;
                currentLine = lines[info.line - 1];
                currentLine.enabled = true;
                if (!lineScoreObject.gameObject.activeSelf)
                {
                    lineScoreObject.gameObject.SetActive(true);
                }
                lineScoreObject.Set(frame, StringUtil.FormatMoney(info.amount, false), winningOverlay[symbols[0]].transform);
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
                // Non-payline wins get no score label and always use the second frame sprite.
                lineScoreObject.gameObject.SetActive(false);
                var frame = frames[1];
                for (int i = 0; i < symbols.Count; ++i)
                {
                    if (symbols[i] == 15)
                    {
                        winningOverlay[i].ShowFrame(frame);
                    }
                }
            }
        }

        /// <summary>
        /// Turns off every payline sprite. With full it also hides the score label and fully hides
        /// each overlay (animation stopped, object off); otherwise it only removes the overlay
        /// frames.
        /// </summary>
        private void HideAllFrames(bool full = false)
        {
            if (currentLine != null)
            {
                currentLine.enabled = false;
                currentLine = null;
            }
            if (full)
            {
                lineScoreObject.gameObject.SetActive(false);
            }
            foreach (var line in lines)
            {
                line.enabled = false;
            }
            foreach (var wo in winningOverlay)
            {
                if (full)
                {
                    wo.Hide();
                }
                else
                {
                    wo.HideFrame();
                }
            }
        }
    }
}
