/*
 * Presents each spin's outcome on a 5-reel, 3-row grid whose cells are indexed reel * 3 + row, so
 * cells 0 to 14 follow the order of GameState.CurrentGame.ReelSymbols. When StopReelMessage sees
 * the final reel stop, it starts ComputeStep, which runs these steps in order: the free-spin boat
 * steps (new boat, shark loss, swims to chests), the line wins, the compass payout, the free-spin
 * count, and any opening or closing free-game animation. ComputeStep keeps
 * GameState.CurrentGame.IsDone false while it runs and sets it true at the end. Each announced win
 * goes through WinMessageLocal into winLinesInfo, and Update then steps through that list once per
 * timer interval via ApplyWinInfo. The free-game state (freespin, first, last, boatPoints and
 * totalScore) is shared by the coroutines and the spin handlers, so SpinStartMessage must run
 * before the reel stops that ComputeStep follows.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnitySlot;
using System.Linq;

namespace Sharky
{
    /// <summary>
    /// Reels decor.
    /// </summary>
    public class ReelsDecor : MonoBehaviour
    {
        #region Variables

        #region Inspector

        /// <summary>
        /// The lines pl.
        /// </summary>
        [SerializeField]
        private GameObject[] linesPl;

        [SerializeField]
        private GameObject freespinCenterInfoBack;

        /// <summary>
        /// Shown for 2.5 seconds by FirstFreeSpinAnimation when a free game begins.
        /// </summary>
        [SerializeField]
        private GameObject freespinCenterStartInfo;

        /// <summary>
        /// The single line renderer that ApplyWinInfo last enabled; HideAllFrames turns it off and
        /// sets this back to null.
        /// </summary>
        SpriteRenderer currentLine;

        /// <summary>
        /// The lines.
        /// </summary>
        [SerializeField]
        private SpriteRenderer[] lines;

        /// <summary>
        /// The frames.
        /// </summary>
        [SerializeField]
        private Sprite[] frames;

        /// <summary>
        /// The winning overlay.
        /// </summary>
        [SerializeField]
        private WinningIcon[] winningOverlay;

        /// <summary>
        /// The line score object.
        /// </summary>
        [SerializeField]
        private LineScore lineScoreObject;

        /// <summary>
        /// Number of reels. A reel key equal to reelsNum - 1 (4) is treated as the final stop, and
        /// win frames are drawn on at most this many cells.
        /// </summary>
        private const int reelsNum = 5;

        /// <summary>
        /// Cells per reel. Adding it to a cell index moves one reel to the right, e.g. cell 4 (reel
        /// 1, row 1) becomes cell 7 (reel 2, row 1).
        /// </summary>
        private const int rowsNum = 3;

        /// <summary>
        /// Turned on by WinMessageLocal while wins are shown, and off by Reset and
        /// CloseFreeSpinMessage.
        /// </summary>
        [SerializeField]
        private GameObject transparentBack;

        #endregion Inspector

        #region Reels decor logic

        /// <summary>
        /// The timer active.
        /// </summary>
        private bool timerActive;

        /// <summary>
        /// The time.
        /// </summary>
        private float time;

        /// <summary>
        /// The timer.
        /// </summary>
        private float timer = 1f;

        /// <summary>
        /// The current info index.
        /// </summary>
        private int currentInfoIndex = -1;

        /// <summary>
        /// The slot info.
        /// </summary>
        private CurrentSlotInfo slotInfo;

        /// <summary>
        /// The win lines info.
        /// </summary>
        private List<WMWinInfo> winLinesInfo = new List<WMWinInfo>();

        /// <summary>
        /// Last list handed to WinSymbolsMessage, read for its log line; PlayLines builds its own
        /// local list of the same name and passes that in.
        /// </summary>
        private List<WMWinInfo> infoList;
        #endregion Reels decor logic

        #region Label

        /// <summary>
        /// Status text: good luck, credits won, free spin X of Y, or place your bet, each taken
        /// from a localization key below.
        /// </summary>
        [SerializeField]
        private UILabel infobox;

        [SerializeField]
        private UILabel bigWin; 

        #endregion

        #endregion

        /// <summary>
        /// Free spins still to play. SpinStartMessage takes one off before each spin, and
        /// CalcFreeSpinCount adds awarded spins.
        /// </summary>
        private int freespin;

        /// <summary>
        /// Value of freespin before SpinStartMessage's decrement;
        /// ReturnFreeSpinValueBeforeDisconnect restores it.
        /// </summary>
        private int oldFreespin;

        /// <summary>
        /// Spins awarded in the current free game, retriggers included; it is the Y in the X of Y
        /// text.
        /// </summary>
        private int freespinFullCount;

        /// <summary>
        /// Set by CalcFreeSpinCount when spins are awarded while none were left, which makes
        /// ComputeStep play FirstFreeSpinAnimation.
        /// </summary>
        private bool first;

        /// <summary>
        /// True while the final free spin runs. SpinStartMessage sets it when freespin drops to 0,
        /// so freespinIsActive stays true for that spin; ComputeStep clears it before
        /// AnimateEndFreeGame.
        /// </summary>
        private bool last;

        /// <summary>
        /// Win accumulated for the current spin or, during a free game, across all its spins. It is
        /// cleared when a spin ends outside a free game and after AnimateEndFreeGame.
        /// </summary>
        private double totalScore;


        [SerializeField]
        private string goodLuckText;

        [SerializeField]
        private string creditsWonText;

        [SerializeField]
        private string placeYourBetText;

        /// <summary>
        /// Localization key of a format string that takes the number of the spin being played and
        /// freespinFullCount.
        /// </summary>
        [SerializeField]
        private string freespinOfText;

        /// <summary>
        /// Symbol ids that are compared against entries of ReelSymbols.
        /// </summary>
        const int CHEST = 7;
        const int SHIP = 10;
        const int ISLAND = 11;
        const int COMPASS = 12;
        const int SHARKY = 13;

        /// <summary>
        /// Cell indexes holding a boat during a free game. CheckNewBoat adds them, MoveBoats shifts
        /// them one reel right, and CheckLoseBoat and AnimateEndFreeGame remove them.
        /// </summary>
        List<int> boatPoints = new List<int>();

        /// <summary>
        /// Working copy of GameState.FreeGame.FgScores. Each opened chest takes and removes the
        /// first entry, so payouts follow the order in which chests are reached.
        /// </summary>
        List<double> fgScores = new List<double>();

        /// <summary>
        /// True on the final free spin as well, because last stays set after freespin reaches 0.
        /// </summary>
        bool freespinIsActive { get { return freespin > 0 || last;} }

        /// <summary>
        /// Symbol id per cell for the current result, indexed reel * 3 + row.
        /// </summary>
        List<int> symbols { get { return GameState.CurrentGame.ReelSymbols; } }

        /// <summary>
        /// Closes the message.
        /// </summary>
        private void CloseFreeSpinMessage()
        {
            // Abandons any free game and win display, returning counters, flags, totals, panels
            // and every overlay to their idle state.
            infobox.text = Localization.Get(goodLuckText);
            freespin = 0;
            first = false;
            last = false;
            CommonHelper.SlotMenuInfoBar.Win = 0;
            // Stopping every coroutine first keeps a running ComputeStep, swim or animation from
            // writing state or visuals after this reset.
            StopAllCoroutines();
            CancelInvoke();
            HideAllFrames(true);
 
            infoList = null;
            currentInfoIndex = -1;
            winLinesInfo = new List<WMWinInfo>();
            timerActive = false;
            time = 0;
            totalScore = 0;
            transparentBack.SetActive(false);

            freespinCenterInfoBack.SetActive(false);
            freespinCenterStartInfo.SetActive(false);

            bigWin.text = string.Empty;

            freespinFullCount = 0;

            foreach (var item in winningOverlay)
            {
                item.HideChestScore();
                item.HideBoat();
                item.ClearSwim();
            }
            // Set here because a stopped ComputeStep would never reach its own final IsDone =
            // true.
            GameState.CurrentGame.IsDone = true;
        }

        /// <summary>
        /// Start this instance.
        /// </summary>
        private void Start()
        {
            // Caches the CurrentSlotInfo on the object tagged SlotContainer; AnimateEndFreeGame
            // later refills the reels from its icons.
            var container = GameObject.FindGameObjectWithTag("SlotContainer");
            slotInfo = container.GetComponent<CurrentSlotInfo>();

            freespinCenterInfoBack.SetActive(false);
            HideAllFrames(true);
            freespinCenterStartInfo.SetActive(false);
        }

        /// <summary>
        /// Stops the reel message.
        /// </summary>
        public void StopReelMessage(int key)
        {
            // Outside a free game, each reel stop picks one sound: island takes priority over
            // ship, and the plain stop sound is the fallback.
            if (freespin <= 0 && !last)
            {
                // GetRange(3 * key, 3) is the three cells of the stopped reel, e.g. key 2 gives
                // cells 6, 7 and 8.
                bool island = GameState.CurrentGame.ReelSymbols.GetRange(3 * key, 3).Any(x => x == ISLAND);
                bool ship = GameState.CurrentGame.ReelSymbols.GetRange(3 * key, 3).Any(x => x == SHIP);
                SoundManager.Instance.Play(island ? "island" : (ship ? "ship" : "reel:stop"));

                if(key == reelsNum - 1)
                    SoundManager.Instance.Stop("reel:spin");
            }
            else
            {
                // During free spins only the final stop matters here, where it ends the free-spin
                // reel loop.
                if(key == reelsNum - 1)
                SoundManager.Instance.Stop("freespin:reel");
            }

            // Only the final reel stop starts result processing; IsDone stays false until
            // ComputeStep finishes.
            if (key == reelsNum - 1)
            {
                GameState.CurrentGame.IsDone = false;

                StartCoroutine(ComputeStep());

                CommonHelper.SlotController.SlotLinesManager.ResetState();
            }
        }

        /// <summary>
        /// Moves the boats.
        /// </summary>
        /// <returns>The boats.</returns>
        private IEnumerator MoveBoats()
        {
            // Started by SpinStartMessage, so boats row forward while the reels spin. Each boat
            // plays its rowing clip and moves one reel right.
            List<int> points = new List<int>();

            if (boatPoints.Count > 0)
            {
                SoundManager.Instance.Play("freespin:moveboat");
            }

            foreach (var boat in boatPoints)
            {
                winningOverlay[boat].PlayMoveBoat();
                points.Add(boat + rowsNum);
            }

            // Boats pushed past the last cell leave the grid: a boat at 13 would go to 16 and is
            // dropped, while one at 4 moves to 7.
            points.RemoveAll(x => x > (reelsNum * rowsNum) - 1);

            // Lets the rowing clip play before the boats are hidden at the old cells and shown at
            // the new ones.
            yield return new WaitForSeconds(1.2f);

            foreach (var boat in boatPoints)
            {
                winningOverlay[boat].HideBoat();
            }

            // boatPoints is replaced only after the delay, so during those 1.2 seconds it still
            // holds the old cells.
            boatPoints = points;

            foreach (var boat in boatPoints)
            {
                winningOverlay[boat].ShowBoat();
            }

            SoundManager.Instance.Stop("freespin:moveboat");
        }

        private IEnumerator CheckNewBoat()
        {
            // IndexOf finds only the first SHIP cell, so at most one boat is added per call.
            int point = symbols.IndexOf(SHIP);

            if (point >= 0)
            {
                int island = symbols.IndexOf(ISLAND);

                if (island > 0)
                {
                    winningOverlay[island].ShowIsland();
                }

                SoundManager.Instance.Play("freespin:boat");

                winningOverlay[point].PlayShowBoat();
                // Waits for the show-boat clip before switching to the sitting state and recording
                // the cell.
                yield return new WaitForSeconds(1.9f);

                winningOverlay[point].ShowBoat();
                boatPoints.Add(point);
            }
        }

        private IEnumerator CheckLoseBoat()
        {
            bool lose = false;
            
            // Iterates the grid rather than boatPoints, so removing from boatPoints inside the
            // loop does not disturb the iteration. Each SHARKY cell holding a boat plays the shark
            // clip and loses its boat.
            for (int i = 0; i < symbols.Count; i++)
            {
                if (symbols[i] == SHARKY && boatPoints.Contains(i))
                {
                    lose = true;

                    winningOverlay[i].PlaySharky();
                    winningOverlay[i].HideBoat();
                    boatPoints.Remove(i);
                }
            }

            // The one-second pause happens only when at least one boat was lost.
            if (lose)
            {
                SoundManager.Instance.Play("freespin:sharky");
                yield return new WaitForSeconds(1f);
            }

            yield return new WaitForEndOfFrame();
        }

        private IEnumerator PlayLines()
        {
            // Builds one WMWinInfo per winning line. WinLines and WinLinesLength are read with the
            // same index i, so the two lists must stay parallel.
            List<WMWinInfo> infoList = new List<WMWinInfo>();

            List<int> wlines = GameState.CurrentGame.WinLines;

            for(int i = 0;i < wlines.Count;i++)
            {
                int line = wlines[i];

                if (line == 0)
                    continue;

                double score = GameState.CurrentGame.LinesScore[line];

                SlotReelsManager sm = CommonHelper.SlotController.SlotReelsManager;

                CurrentSlotInfo slotInfo = sm.GetSlotInfo();

                Vector2 reelsSize = sm.GetReelsSize();

                List<int> indexes = new List<int>();

                // linesIndex holds one bitmask per line, with bit j marking cell j. For example, a
                // mask of 9362 (bits 1, 4, 7, 10 and 13) yields cells [1, 4, 7, 10, 13], which is
                // row 1 on every reel.
                int lineValue = slotInfo.linesIndex[line - 1];

                for (int j = 0; j < reelsSize.x * reelsSize.y; j++)
                {
                    if ((1 << j & lineValue) != 0)
                        indexes.Add(j);
                }

                int lengthValue = GameState.CurrentGame.WinLinesLength[i];

                // A negative length means the win is counted from the other end, so the cells are
                // reversed. With length -3, the list above becomes [13, 10, 7, 4, 1] and its first
                // three cells are the winning ones.
                if (lengthValue < 0)
                    indexes.Reverse();


                int wlength =  lengthValue;

                infoList.Add(new WMWinInfo()
                {
                    line = line,
                    amount = score,
                    symbols = indexes.ToArray(),
                    winLinesCount = wlength
                });
            }

            // Half a second after the result, frames are cleared and each line is announced one
            // second apart; WinMessageLocal also queues each line for Update's cycling.
            yield return new WaitForSeconds(0.5f);

            WinSymbolsMessage(infoList);

            for(int i = 0;i < infoList.Count;i++)
            {
				WinMessageLocal(infoList[i]);
                yield return new WaitForSeconds(1f);
            }
        }

        /// <summary>
        /// Sends the diver from a boat to one neighbouring cell and back, but only when that cell
        /// is a chest and a chest payout remains.
        /// </summary>
        private IEnumerator SwimTo(int boat, int up, int right)
        {
            if (fgScores.Count == 0)
            {
                yield break;
            }

            // up lowers the index within the reel and right moves three cells per reel: boat 7
            // with up 1 and right 1 targets 7 - 1 + 3 = 9.
            int target = boat - up + right * 3;

            // Targets off the 15-cell grid are ignored.
            if (target < 0 || target > 14)
            {
                yield break;
            }
            // Moving up from row 0 would land on row 2 of a neighbouring reel (boat 6 with up 1
            // and right 0 gives 5), so that case is rejected.
            if (up == 1 && target % 3 == 2)
            {
                yield break;
            }
            // Likewise, moving down from row 2 wraps to row 0 (boat 8 gives 9) and is rejected.
            if (up == -1 && target % 3 == 0)
            {
                yield break;
            }

            if (symbols[target] != CHEST)
            {
                yield break;
            }

            // The boat shows empty while the swim clip plays for two seconds; then the chest opens
            // with the next payout.
            winningOverlay[boat].SetBoatEmpty();

            winningOverlay[boat].PlaySwim(up, right);

            yield return new WaitForSeconds(2f);

            winningOverlay[boat].ClearSwim();
            winningOverlay[target].PlayChest();

            double score = fgScores[0];
            winningOverlay[target].ShowChestScore(score);

            // The status text shows this chest's payout alone, while totalScore keeps the running
            // total.
            infobox.text = string.Format(Localization.Get(creditsWonText), score.FormatMoney(false));
            totalScore += score;

            fgScores.RemoveAt(0);

            yield return new WaitForSeconds(1f);

            winningOverlay[target].HideChestScore();
            // The return swim uses the negated direction, and the boat is shown full again once it
            // ends.
            winningOverlay[target].PlaySwim(-up, -right);

            yield return new WaitForSeconds(2f);

            winningOverlay[target].ClearSwim();
            winningOverlay[boat].ShowBoat();

			yield return new WaitForEndOfFrame();
        }

        /// <summary>
        /// Runs only when the free game has chest payouts. Working on a copy means consuming
        /// entries leaves GameState.FreeGame.FgScores unchanged.
        /// </summary>
        private IEnumerator SwimToChest()
        {
            if (GameState.FreeGame.FgScores.Count > 0)
            {
                fgScores = new List<double>(GameState.FreeGame.FgScores);

                for (int i = 0; i < boatPoints.Count; i++)
                {
                    int boat = boatPoints[i];

                    // Stops visiting boats once every payout has been used.
                    if (fgScores.Count == 0)
                    {
                        break;
                    }

                    // A boat sitting on a chest opens that chest directly before any neighbour is
                    // tried.
                    if (symbols[boat] == CHEST)
                    {
                        yield return new WaitForSeconds(1f);

                        winningOverlay[boat].PlayChest();

                        double score = fgScores[0];
                        winningOverlay[boat].ShowChestScore(score);

                        infobox.text = string.Format(Localization.Get(creditsWonText), score.FormatMoney(false));
                        totalScore += score;

                        fgScores.RemoveAt(0);

                        yield return new WaitForSeconds(1f);

                        winningOverlay[boat].HideChestScore();
                    }

                    // The eight neighbours are tried one at a time in a fixed order, each swim
                    // awaited before the next: first index +1 on the reel to the left, the same
                    // reel and the reel to the right; then the reels to the left and right at the
                    // same index; then index -1 on the left, same and right reels.
                    Coroutine swim = StartCoroutine(SwimTo(boat, -1, -1));
                    yield return swim;
                    swim = StartCoroutine(SwimTo(boat, -1, 0));
                    yield return swim;
                    swim = StartCoroutine(SwimTo(boat, -1, 1));
                    yield return swim;
                    swim = StartCoroutine(SwimTo(boat, 0, -1));
                    yield return swim;
                    swim = StartCoroutine(SwimTo(boat, 0, 1));
                    yield return swim;
                    swim = StartCoroutine(SwimTo(boat, 1, -1));
                    yield return swim;
                    swim = StartCoroutine(SwimTo(boat, 1, 0));
                    yield return swim;
                    swim = StartCoroutine(SwimTo(boat, 1, 1));
                    yield return swim;
                }
            }
        }

        /// <summary>
        /// Pays the compass scatter from GameState.FreeGame.ScatterScore.
        /// </summary>
        private IEnumerator PlayCompas()
        {
            double compasScore = GameState.FreeGame.ScatterScore;

            if (compasScore > 0)
            {
                bool island = symbols.Any(x => x == ISLAND);
                bool ship = symbols.Any(x => x == SHIP);
				
                if (island && ship)
                {
                    double score = 5 * GameState.CurrentGame.Bet * GameState.CurrentGame.Lines;
                    totalScore += score;
                    compasScore -= score;
                }
                int compassCount = symbols.Count(x => x == COMPASS);

                if (compassCount > 0)
                {
                    SoundManager.Instance.Play("compass:win");
                    WinMessageLocal(new WMWinInfo(){amount = compasScore, winLinesCount = compassCount});
                    yield return new WaitForSeconds(1f);
                }
            }

        }

        private IEnumerator ComputeStep()
        {
            // Short pause after the final reel stop before any result is shown.
            yield return new WaitForSeconds(0.4f);

            GameState.CurrentGame.IsDone = false;

            // Boat steps run first so that the rower clips in PlayWinAnimation see the updated
            // boatPoints. A boat is added before a shark can take it, and before any swim starts.
            if (freespinIsActive)
            {
                Coroutine newBoat = StartCoroutine(CheckNewBoat());
                yield return newBoat;

                Coroutine lostBoat = StartCoroutine(CheckLoseBoat());
                yield return lostBoat;

                Coroutine swim = StartCoroutine(SwimToChest());
                yield return swim;
            }

            Coroutine lines = StartCoroutine(PlayLines());
            yield return lines;

            Coroutine compass = StartCoroutine(PlayCompas());
            yield return compass;

            if (totalScore > 0)
            {
                infobox.text = string.Format(Localization.Get(creditsWonText), totalScore.FormatMoney(false));
            }

            // Free spins are counted only after all wins have been shown, from the symbols of this
            // result.
            CalcFreeSpinCount();

            // On the triggering spin freespinIsActive was false, so the first boat is placed here;
            // it runs alongside the opening animation rather than being awaited.
            if (first)
            {
                StartCoroutine(CheckNewBoat());
                Coroutine firstFreeSpinAnimation = StartCoroutine(FirstFreeSpinAnimation());
                yield return firstFreeSpinAnimation;
            }
            else
            {
                // last is cleared before AnimateEndFreeGame, so the check below and
                // freespinIsActive on later spins see the free game as over.
                bool currentLast = last;
                
                if (currentLast)
                {
                    last = false;
                }
                
                if (currentLast)
                {
                    Coroutine animateEndFreeGame = StartCoroutine(AnimateEndFreeGame());
                    yield return animateEndFreeGame;
                }
            }

            // While a free game goes on, the win frames and cycle list are cleared and the
            // accumulated total is written to the info bar one frame later.
            if (freespin > 0 || last)
            {
                HideAllFrames(true);

                winLinesInfo.Clear();

                StartCoroutine(OverrideInfoBar());
            }
            else
            {
                // Outside a free game the total ends with the spin. The place-your-bet text
                // appears only when neither a line nor a scatter paid.
                totalScore = 0;

                if (GameState.CurrentGame.WinLines.Count == 0 && GameState.FreeGame.ScatterScore == 0)
                {
                    infobox.text = Localization.Get(placeYourBetText);
                }
            }

            GameState.CurrentGame.IsDone = true;
        }

        /// <summary>
        /// Spins the message.
        /// </summary>
        private void SpinMessage()
        {
            // Clears any win display from the previous spin. totalScore is then written to the
            // info bar, so a running free-game total stays visible.
            Reset();

            if (freespin <= 0 && !last)
            {
                infobox.text = Localization.Get(goodLuckText);
            }


            SoundManager.Instance.Stop("risk:wait");
            CommonHelper.SlotMenuInfoBar.Win = totalScore;
        }

        /// <summary>
        /// Maxes the bet message.
        /// </summary>
        private void MaxBetMessage()
        {
            // Shows the line markers for the current line count without drawing the lines.
            StartCoroutine(ShowGameLines(false));
        }

        private void LinesMessage(int delta)
        {
            // Shows both the markers and the line sprites for the current line count.
            StartCoroutine(ShowGameLines(true));
        }

        private IEnumerator ShowGameLines(bool showLines)
        {
            // GameState.CurrentGame.Lines is read only at the end of the frame; linesPl must be at
            // least as long as lines.
            yield return new WaitForEndOfFrame();

            int count = GameState.CurrentGame.Lines;

            for (int i = 0; i < lines.Length; i++)
            {
                lines[i].enabled = (i < count && showLines);
                linesPl[i].SetActive(i < count);
            }
        }

        /// <summary>
        /// Wins the symbols message.
        /// </summary>
        /// <param name="infoList">Info list.</param>
        public void WinSymbolsMessage(List<WMWinInfo> infoList)
        {
            // Logs the size of the previously stored list before replacing it. Frames are hidden,
            // but win clips keep playing because HideAllFrames is called without full.
            LogUtil.D("[ReelDecor] infoList => " + (this.infoList == null ? 0 : this.infoList.Count));
            this.infoList = infoList;
            HideAllFrames();
        }


        private void PlayWinAnimation(WMWinInfo info)
        {
            // A line-0 info with a scatter payout animates every COMPASS cell; any other info
            // animates the first |winLinesCount| cells of info.symbols, at most reelsNum.
            if (info.line == 0 && GameState.FreeGame.ScatterScore > 0)
            {
                for (int i = 0; i < GameState.CurrentGame.ReelSymbols.Count; i++)
                {
                    if (GameState.CurrentGame.ReelSymbols[i] == COMPASS)
                    {
                        winningOverlay[i].PlayWinClip(GameState.CurrentGame.ReelSymbols[i]);
                        winningOverlay[i].Show();
                    }
                }
            }
            else
            {
                // An info with winLinesCount 0, such as the one FirstFreeSpinAnimation sends,
                // animates no cell.
                for (int i = 0; i < reelsNum; i++)
                {
                    if (i < Mathf.Abs(info.winLinesCount))
                    {
                        int idx = info.symbols[i];
                        int symbol = GameState.CurrentGame.ReelSymbols[idx];

                        // A winning cell that holds a boat plays the rower clip instead of the
                        // symbol's win clip.
                        if (boatPoints.Contains(idx))
                        {
                            winningOverlay[idx].PlayRower();
                        }
                        else
                        {
                            winningOverlay[idx].PlayWinClip(symbol);
                        }

                        winningOverlay[idx].Show();
                    }
                }
            }
        }

        /// <summary>
        /// Wins the message local.
        /// </summary>
        /// <param name="info">Info.</param>
        public void WinMessageLocal(WMWinInfo info)
        {
            PlayWinAnimation(info);
            timerActive = true;


            // Queued for Update, which keeps cycling the list until Reset replaces it.
            winLinesInfo.Add(info);

            // Line wins look up the objects tagged Global and Notifier on every call, and play a
            // notification when GlobalManager reports a win amount.
            if (info.line != 0)
            {
                GlobalManager globalManager = GameObject.FindGameObjectWithTag("Global").GetComponent<GlobalManager>();

                if (globalManager.WinAmount > 0) 
                {
                    Notifier notifier = GameObject.FindGameObjectWithTag("Notifier").GetComponent<Notifier>();
                    notifier.PlayCurrentNotification();
                }
            }

            // Advancing the index here keeps it on the newest entry, so Update moves on from the
            // win just shown.
            currentInfoIndex++;

            double amount = info.amount;

            // Only positive amounts reach totalScore, the status text and the info bar.
            if (amount > 0)
            {
                totalScore += amount;
                infobox.text = string.Format(Localization.Get(creditsWonText), amount.FormatMoney(false));

                CommonHelper.SlotMenuInfoBar.Win = totalScore;
            }

            // The win is shown at once rather than waiting for Update; ApplyWinInfo also restarts
            // the timer.
            ApplyWinInfo(info);

            transparentBack.SetActive(true);

        }

        /// <summary>
        /// Update this instance.
        /// </summary>
        private void Update()
        {

            // Each timer interval (one second) advances to the next stored win, wrapping with
            // modulo: with three wins, index 2 steps to 0.
            int length = winLinesInfo.Count;

            if (length > 0 && timerActive)
            {
                time += Time.deltaTime;

                if (time >= timer)
                {
                    time = 0f;
                    currentInfoIndex++;
                    currentInfoIndex = currentInfoIndex % length;

                    ApplyWinInfo(winLinesInfo[currentInfoIndex]);
                }
            }
        }


        #region FreeSpins

        private void CalcFreeSpinCount()
        {
            // Exactly two SHIP or ISLAND cells award as many spins as the SHIP constant, 10; any
            // other count awards none.
            int boatCount = GameState.CurrentGame.ReelSymbols.Count(i => i == SHIP || i == ISLAND);
            int fs = boatCount == 2 ? SHIP : 0;
            // first is true only when spins are awarded while none remained; retriggers add to
            // both counters.
            first =  freespin == 0 && fs > 0;
            freespin += fs;
            freespinFullCount += fs;

            // If spins are awarded on the final free spin, both flags are cleared, so the game
            // continues with the new spins without the closing or opening animation.
            if (last && first)
            {
                first = last = false;
            }
        }

        private IEnumerator FirstFreeSpinAnimation()
        {
            SoundManager.Instance.Play("freespin:open");
            // An empty line-0 info with amount 0 makes ApplyWinInfo frame the ship and island
            // cells that triggered the game.
            WinMessageLocal(new WMWinInfo(){amount = 0, winLinesCount = 0});

            yield return new WaitForSeconds(2f);

            // After two seconds the win cycling stops and the start panel is shown for 2.5
            // seconds; a 0.8-second pause then ends the animation.
            timerActive = false;

            lineScoreObject.gameObject.SetActive(false);

            freespinCenterStartInfo.SetActive(true);

            yield return new WaitForSeconds(2.5f);

            freespinCenterStartInfo.SetActive(false);

            freespinCenterInfoBack.SetActive(false);

            yield return new WaitForSeconds(0.8f);
        }

        private IEnumerator AnimateEndFreeGame()
        {
            // Boats are cleared from the grid and the reels are redrawn from the icons cached in
            // Start; then the total is shown for three seconds.
            foreach (var item in boatPoints)
            {
                winningOverlay[item].HideBoat();
            }

            boatPoints.Clear();

            CommonHelper.SlotController.SlotReelsManager.FillIcons(slotInfo.icons);
            CommonHelper.SlotController.SlotReelsManager.RedrawReels();

            Reset();

            freespinCenterInfoBack.SetActive(true);
            bigWin.text = totalScore.FormatMoney(false);

            yield return new WaitForSeconds(3f);

            bigWin.text = string.Empty;
            freespinCenterInfoBack.SetActive(false);
            // Counters reset once the panel closes, ready for the next free game.
            freespinFullCount = 0;
            totalScore = 0;
        }

        #endregion

        void OnEnable()
        {
            // Clears win visuals each time the object is enabled; PostEnable sets the line markers
            // two frames later.
            Reset();

            infobox.text = Localization.Get(goodLuckText);

            StartCoroutine(PostEnable());

            SoundManager.Instance.Stop("risk:wait");
        }

        IEnumerator PostEnable()
        {
            // Waits two end-of-frames before reading the line count. Only the markers are set; the
            // line sprites are left as they are.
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
            // Clears only the win display and its cycle; free-spin counters, boatPoints and
            // totalScore are kept.
            LogUtil.D("[ReelsDecor] Reset, timer active => " + timerActive);
            lineScoreObject.gameObject.SetActive(false);
            timerActive = false;
            currentInfoIndex = -1;
            winLinesInfo = new List<WMWinInfo>();
            HideAllFrames(true);
            transparentBack.SetActive(false);
        }

        public void ReturnFreeSpinValueBeforeDisconnect()
        {
            // Undoes SpinStartMessage's decrement using the value it saved.
            freespin = oldFreespin;
        }

        private void SpinStartMessage()
        {
            // Saves the count for ReturnFreeSpinValueBeforeDisconnect before a free spin is taken.
            oldFreespin = freespin;
            Reset();

            if (freespin > 0)
            {
                freespin--;

                // Reaching 0 here marks the spin being started as the final free spin.
                if (freespin == 0)
                {
                    last = true;
                }

                // For example, with 10 awarded and 7 left after the decrement, the text reads spin
                // 3 of 10.
                infobox.text = string.Format(Localization.Get(freespinOfText), freespinFullCount - freespin, freespinFullCount);

                StartCoroutine(MoveBoats());

                SoundManager.Instance.Play("freespin:reel");
            }
            else
            {
                SoundManager.Instance.Play("reel:spin");
                infobox.text = Localization.Get(goodLuckText);
            }
        }

        private IEnumerator OverrideInfoBar()
        {
            yield return new WaitForEndOfFrame();

            // Written after the frame ends, so the accumulated total replaces any value set
            // earlier in that frame.
            CommonHelper.SlotMenuInfoBar.Win = totalScore;
        }

        private void ApplyWinInfo(WMWinInfo info)
        {
            // Restarting the clock gives every shown win a full interval before Update moves on.
            time = 0f;

            HideAllFrames();

            if (info.line > 0)
            {
                Sprite sprite = frames[info.line - 1];
                int[] indexes = info.symbols;

                currentLine = lines[info.line - 1];
                currentLine.enabled = true;

                if (!lineScoreObject.gameObject.activeSelf)
                {
                    lineScoreObject.gameObject.SetActive(true);
                }

                lineScoreObject.Set(sprite, info.amount.FormatMoney(false), winningOverlay[indexes[0]].transform);

                for (int i = 0; i < reelsNum; i++)
                {
                    // Frames go on the first |winLinesCount| cells, at most reelsNum.
                    if (i < Mathf.Abs(info.winLinesCount))
                    {
                        winningOverlay[indexes[i]].ShowFrame(sprite);


                    }
                }
            }
            else
            {
                // Every non-line win uses frames[1].
                Sprite sprite = frames[1];
                
                // A zero amount, as sent by FirstFreeSpinAnimation, frames every SHIP and ISLAND
                // cell without a score label.
                if (info.amount == 0)
                {
                    lineScoreObject.gameObject.SetActive(false);
                    for (int i = 0; i < symbols.Count; i++)
                    {
                        if (symbols[i] == SHIP || symbols[i] == ISLAND)
                        {
                            winningOverlay[i].ShowFrame(sprite);
                        }
                    }
                }
                else
                {
                    if (!lineScoreObject.gameObject.activeSelf)
                    {
                        lineScoreObject.gameObject.SetActive(true);
                    }

                    // Every compass cell is framed, but the score label is placed only at the
                    // first one.
                    bool log = true;

                    for (int i = 0; i < symbols.Count; i++)
                    {
                        if (symbols[i] == COMPASS)
                        {
                            winningOverlay[i].ShowFrame(sprite);

                            if (log)
                            {
                                log = false;
                                lineScoreObject.Set(sprite, info.amount.FormatMoney(false), winningOverlay[i].transform);
                            }
                        }
                    }
                }
            }
        }

        private void HideAllFrames(bool full = false)
        {
            // full also hides the score label and every overlay completely; otherwise overlays
            // only lose their frame and keep any win-clip layering.
            if (currentLine != null)
            {
                currentLine.enabled = false;
                currentLine = null;
            }

            if (full)
            {
                lineScoreObject.gameObject.SetActive(false);
            }

            // All line sprites are disabled, not just currentLine.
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
