/*
 * Drives the line slots end to end and checks what the scene shows after each step. Each test
 * opens a slot, either online through OnlineSlotTests or offline through SlotTests, then presses
 * messages or spins until the server's answer meets a condition, then reads labels, sprites and
 * animators found by path under the slot. WinALineAndSeeIt and PlayFreeGames are the shared flows.
 * PlayFreeGames adds a Recorder component to the slot's object, and that component counts each
 * free spin as the slot finishes showing its win lines. A slot must be opened before any press,
 * because every helper reaches the scene through the current SlotController.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Server;
using UnitySlot;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The line slots on the game-server stand-in: a won spin's display, a free-game run from the
    /// scatter win to its end, the risk sounds; then the rules they rest on.
    /// </summary>
    public class LineSlotTests
    {
        /// <summary>
        /// Read through CommonHelper on every use rather than kept, so each access gets whatever
        /// controller the helper holds at that moment.
        /// </summary>
        private static SlotController Slot
        {
            get { return CommonHelper.SlotController; }
        }

        /// <summary>
        /// Root of the labels, overlay, book and top objects that the tests look up by path;
        /// Unity's Transform.Find returns null for a missing path, so a wrong name fails as a
        /// NullReferenceException on the next call.
        /// </summary>
        private static Transform Decor
        {
            get { return Slot.transform.Find("Main/Decor"); }
        }

        /// <summary>
        /// The label path is relative to Decor and may be nested, as in "Book/Label"; it throws if
        /// that object has no UILabel.
        /// </summary>
        private static string Text(string label)
        {
            return Decor.Find(label).GetComponent<UILabel>().text;
        }

        /// <summary>
        /// Decided by a plain text search of the raw answer for the key "last", not by parsing it;
        /// it throws while no answer has been received.
        /// </summary>
        private static bool IsFreeAnswer
        {
            get { return GameState.CurrentGame.LastResponse.Contains("\"last\":"); }
        }

        // Spins until the slot is idle and stays so (free games spin on by themselves).
        private static void SpinAndSettle()
        {
            SlotTests.Press("SpinMessage");
            // Waiting once is not enough: after the slot turns Idle and 20 more player steps run,
            // a free spin may have started on its own, so the loop waits again until Idle survives
            // those steps.
            do
            {
                Assert.True(Loop.Until(() => Slot.slotState == SlotGameState.Idle, 120));
                Player.Run(20);
            }
            while (Slot.slotState != SlotGameState.Idle);
        }

        /// <summary>
        /// Spins until a paid spin wins lines and nothing else (and what `wanted` asks), and checks
        /// what it shows: the reels, the frame of a won line on its cells, the line score (when the
        /// slot has one) and the win in the info box.
        /// </summary>
        private static WMWinInfo WinALineAndSeeIt(string slot, bool lineScore = true, Func<bool> wanted = null)
        {
            // Each call opens the slot afresh, so anything the previous slot showed is gone before
            // the search.
            OnlineSlotTests.OpenOnlineSlot(slot);
            var game = GameState.CurrentGame;
            // Checked after every spin, so the loop stops at the first paid spin that won lines
            // with no scatter score, is not a free-spin answer and meets the caller's extra
            // condition.
            Func<bool> won = () => game.WinLines.Count > 0 && GameState.FreeGame.ScatterScore == 0 && !IsFreeAnswer && (wanted == null || wanted());
            // At most 300 spins; if none qualifies, the assertion that follows fails.
            for (int spin = 0; spin < 300 && !won(); spin++)
            {
                SpinAndSettle();
            }
            Assert.True(won());

            // The first 15 renderers in hierarchy order are taken as the cells, in the same order
            // as ReelSymbols.
            var cells = Slot.transform.Find("Main/Reels").GetComponentsInChildren<SpriteRenderer>();
            var icons = Slot.SlotReelsManager.GetSlotInfo().icons;
            // Symbol ids start at 1, so a symbol 7 on cell 3 must show icons[6] on cells[3].
            Assert.All(Enumerable.Range(0, 15), i => Assert.Equal(icons[game.ReelSymbols[i] - 1], cells[i].sprite));
            var wins = Slot.WinInfos();
            var overlay = Decor.Find("Overlay");
            // Indices of the first 15 overlay children whose Frame has a sprite, that is, the
            // cells framed right now.
            var framed = Enumerable.Range(0, 15).Where(i => overlay.GetChild(i).Find("Frame").GetComponent<SpriteRenderer>().sprite != null).ToList();
            // The won cells of the line shown now, and in SecretElixir its multiplier on reel 5.
            var shown = wins.Single(w => w.symbols.Take(Math.Abs(w.winLinesCount)).All(framed.Contains) && framed.All(w.symbols.Contains));
            Assert.All(framed, cell => Assert.Equal("frame" + shown.line, overlay.GetChild(cell).Find("Frame").GetComponent<SpriteRenderer>().sprite.name));
            if (lineScore)
            {
                // Skipped for slots called with lineScore false, which have no line-score label.
                Assert.Equal(StringUtil.FormatMoney(shown.amount), overlay.Find("LineScore/Label").GetComponent<UILabel>().text);
            }
            // The info box reads the formatted total followed by " won".
            Assert.Equal(string.Format("{0} won", StringUtil.FormatMoney(game.TotalWinScore)), Text("Infobox"));
            Assert.Equal(game.TotalWinScore, CommonHelper.SlotMenuInfoBar.Win);
            return shown;
        }

        /// <summary>
        /// What a free-game run showed: the info box's texts in order, the big-win text, the win of
        /// every spin from the one that started it, and the free spins played.
        /// </summary>
        private sealed class FreeRun
        {
            /// <summary>
            /// Consecutive repeats are dropped when sampled, so each change of the info box appears
            /// once.
            /// </summary>
            public readonly List<string> Texts = new List<string>();
            /// <summary>
            /// Keeps the last non-empty big-win text seen; it stays empty if none was shown.
            /// </summary>
            public string BigWin = string.Empty;
            /// <summary>
            /// Overwritten at each completed win display, so it ends holding the game's latest
            /// total.
            /// </summary>
            public double Won;
            /// <summary>
            /// Counts only displays whose answer is a free-spin answer.
            /// </summary>
            public int FreeSpins;
        }

        /// <summary>
        /// Unity calls a component's method by name, private ones included, when that message is
        /// sent to the slot's object, so adding this component is enough to hear each end of the
        /// win-lines display.
        /// </summary>
        private class Recorder : MonoBehaviour
        {
            public FreeRun Run;
            public Action OnFreeSpin;

            private void ShowWinLinesCompletedMessage()
            {
                // Does nothing until a run is attached, so the component is inert between runs.
                if (Run != null)
                {
                    Run.Won = GameState.CurrentGame.TotalWinScore;
                    if (IsFreeAnswer)
                    {
                        Run.FreeSpins++;
                        if (OnFreeSpin != null)
                        {
                            // Runs once per free spin, after the slot has shown that spin's win
                            // lines.
                            OnFreeSpin();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Spins until a scatter win starts free games (onStart sees the slot before the first), then
        /// follows them to the end: the free spins count up in the info box to the total, the end shows
        /// the run's whole win, and the slot is back to paid spins with the balance the server gave.
        /// </summary>
        private static void PlayFreeGames(string bigWin, Action onFreeSpin = null, Action onStart = null)
        {
            // One line costs least, so the balance lasts until the scatters come.
            SlotTests.Press("LinesMessage", 1);
            // Confirms the press left exactly one line before the long search.
            Assert.Equal(1, GameState.CurrentGame.Lines);
            var run = new FreeRun();
            // Added on each call and not removed here.
            var recorder = Slot.gameObject.AddComponent<Recorder>();
            recorder.OnFreeSpin = onFreeSpin;
            recorder.Run = run;
            for (int spin = 0; spin < 600 && GameState.FreeGame.ScatterScore == 0; spin++)
            {
                // Cleared before each paid spin, so that once the scatter spin starts free games,
                // Won counts from that spin only.
                run.Won = 0;
                SlotTests.SpinAndWait();
            }
            Assert.True(GameState.FreeGame.ScatterScore > 0);
            if (onStart != null)
            {
                // Runs after the scatter spin and before the first free spin is awaited.
                onStart();
            }
            // The run counts as over only when the slot is Idle, at least one free spin was
            // recorded, and the last answer is a free one marked "last":1 whose game is done.
            Func<bool> settled = () => Slot.slotState == SlotGameState.Idle && run.FreeSpins > 0 && IsFreeAnswer
                && GameState.CurrentGame.LastResponse.Contains("\"last\":1") && GameState.CurrentGame.IsDone;
            // Two passes with 20 player steps between them, so an Idle moment between two free
            // spins is not taken for the end.
            for (int check = 0; check < 2; check++)
            {
                Assert.True(Loop.Until(() =>
                {
                    // The info box is sampled on each poll; a text is stored only if it differs
                    // from the last one stored.
                    var text = Text("Infobox");
                    if (run.Texts.LastOrDefault() != text)
                    {
                        run.Texts.Add(text);
                    }
                    // bigWin is a path under Decor, and its label is empty until the big win is
                    // shown.
                    if (Text(bigWin).Length > 0)
                    {
                        run.BigWin = Text(bigWin);
                    }
                    return settled();
                }, 120));
                Player.Run(20);
            }
            Assert.True(settled());

            var counts = run.Texts.Where(t => t.StartsWith("Free spin ")).ToList();
            // Taken from the last count text, so "Free spin 10 of 10" gives "10".
            var total = counts.Last().Split(' ').Last();
            // "Free spin 1 of " is exactly 15 characters; a shorter first text makes Substring
            // throw.
            Assert.Equal("Free spin 1 of ", counts.First().Substring(0, 15));
            Assert.Equal("Free spin " + total + " of " + total, counts.Last());
            // The total shown equals the free spins recorded, and each spin showed its own count,
            // so none was skipped or shown twice.
            Assert.Equal(int.Parse(total), run.FreeSpins);
            Assert.Equal(run.FreeSpins, counts.Count);
            // The end shows the run's whole win, formatted the same way as the info bar.
            Assert.Equal(StringUtil.FormatMoney(run.Won), run.BigWin);
            // After the run, the server's balance and the shown balance agree.
            Assert.Equal(SessionData.Instance.TempUserBalance, SessionData.Instance.Balance);
        }

        // The line slots, for the tests that go through all of them.
        private static readonly string[] Slots =
        {
            "bookofra", "columbus", "luckylady", "oliversbar", "sharky", "secretelixir", "justjewels", "sizzlinghotdeluxe", "bananas"
        };

        [Fact]
        public void RiskSoundsPlayOnTheRiskMessagesOfEachSlot()
        {
            // All nine line slots are tried in one test, offline; the slot name is passed as the
            // failure message.
            foreach (var slot in Slots)
            {
                SlotTests.OpenOfflineSlot(slot: slot);
                var sounds = Slot.GetComponentInChildren<SoundPlayer>();
                RiskTests.WinASpin();
                RiskTests.Double();
                // Each step waits for the pick; the first opening plays no start sound.
                Assert.True(sounds.GetClip("risk:wait").IsPlaying, slot);
                Assert.False(sounds.GetClip("risk:start").IsPlaying, slot);
                // Chooses red directly on the controller instead of through a tap.
                Slot.transform.Find("Risk/RedBlack").GetComponent<RedBlackRiskController>().RedChoice();
                RiskTests.WaitForStep();
                // The win sound plays exactly when the doubling was won.
                Assert.Equal(GameState.CurrentGame.IsDoubleWin, sounds.GetClip("risk:win").IsPlaying);
                Slot.RiskGameEnded();
                GameState.CurrentGame.TotalWinScore = 0;
                RiskTests.WinASpin();
                RiskTests.Double();
                // The second opening in the same slot does play the start sound.
                Assert.True(sounds.GetClip("risk:start").IsPlaying, slot);
            }
        }

        [Fact]
        public void BookOfRaShowsAWonLine()
        {
            WinALineAndSeeIt("bookofra");
        }

        [Fact]
        public void BookOfRaFreeGamesOpenTheBookAndItsSymbolFillsTheReels()
        {
            OnlineSlotTests.OpenOnlineSlot("bookofra");
            // Number of cell readings, over the whole run, where a wild symbol was drawn with its
            // wild art.
            int wildShown = 0;
            var cells = Slot.transform.Find("Main/Reels").GetComponentsInChildren<SpriteRenderer>();
            string book = null;
            PlayFreeGames("BigWinText", () =>
            {
                var wild = GameState.FreeGame.WildBonus;
                // The ?? keeps the book as read on the first free spin, as its icon name, a space,
                // then its label.
                book = book ?? Decor.Find("Book/Icon").GetComponent<SpriteRenderer>().sprite.name + " " + Text("Book/Label");
                var symbols = GameState.CurrentGame.ReelSymbols;
                wildShown += Enumerable.Range(0, 15).Count(i => symbols[i] == wild && cells[i].sprite.name == "wild" + wild);
                // Every cell that is not the wild symbol keeps its plain art.
                Assert.All(Enumerable.Range(0, 15).Where(i => symbols[i] != wild), i => Assert.Equal("symbol" + symbols[i], cells[i].sprite.name));
            });
            var game = GameState.CurrentGame;
            // Expected as "book" plus the wild id, then the label RewardInfo gives for that symbol
            // at the current bet and lines.
            Assert.Equal("book" + GameState.FreeGame.WildBonus + " " + new BookOfRa.RewardInfo().GetLabel(GameState.FreeGame.WildBonus, game.Bet, game.Lines), book);
            // At least one wild must have been seen with its wild art during the run.
            Assert.True(wildShown > 0);
            // Back to the plain art and no book.
            Assert.Null(Decor.Find("Book/Icon").GetComponent<SpriteRenderer>().sprite);
            Assert.All(Enumerable.Range(0, 15), i => Assert.Equal("symbol" + game.ReelSymbols[i], cells[i].sprite.name));
        }

        [Fact]
        public void AFailedFreeSpinEndsTheFreeGamesLook()
        {
            OnlineSlotTests.OpenOnlineSlot("bookofra");
            SlotTests.Press("LinesMessage", 1);
            // Up to 600 one-line spins to reach a scatter win.
            for (int spin = 0; spin < 600 && GameState.FreeGame.ScatterScore == 0; spin++)
            {
                SlotTests.SpinAndWait();
            }
            // The server stops answering before the first free spin.
            var server = GameServerProxy.Target;
            // Points the proxy at a local address, so the next request fails.
            GameServerProxy.Target = new Uri("http://127.0.0.1:9");
            // The failure must both mark the game as errored and bring the slot back to Idle.
            Assert.True(Loop.Until(() => GameState.CurrentGame.IsError && Slot.slotState == SlotGameState.Idle));
            // The real target is put back before the info box is checked.
            GameServerProxy.Target = server;
            // With no free spin played, the info box returns to the plain paid-spin text.
            Assert.Equal("Good luck!", Text("Infobox"));
        }

        // The symbols' art on the reels: the free games' art for those that wild gives (null: none).
        private static void AssertReelArt(Func<int, string> wild)
        {
            // The callback maps a symbol to its expected art name, or returns null for plain art:
            // with Columbus's mapping, 11 expects "wild2" and 4 expects "symbol4".
            var cells = Slot.transform.Find("Main/Reels").GetComponentsInChildren<SpriteRenderer>();
            var symbols = GameState.CurrentGame.ReelSymbols;
            Assert.All(Enumerable.Range(0, 15), i => Assert.Equal(wild(symbols[i]) ?? "symbol" + symbols[i], cells[i].sprite.name));
        }

        [Fact]
        public void ColumbusShowsAWonLine()
        {
            WinALineAndSeeIt("columbus", lineScore: false);
        }

        [Fact]
        public void ColumbusFreeGamesShowTheScattersWild()
        {
            OnlineSlotTests.OpenOnlineSlot("columbus");
            // On every free spin, symbols 10 and up are drawn as wild art offset by 9, so 10
            // becomes "wild1" and 12 becomes "wild3".
            PlayFreeGames("BigWin", () => AssertReelArt(symbol => symbol >= 10 ? "wild" + (symbol - 9) : null));
            // After the run, every cell is back to plain art.
            AssertReelArt(symbol => null);
        }
        [Fact]
        public void LuckyLadyShowsAWonLine()
        {
            WinALineAndSeeIt("luckylady", lineScore: false);
        }

        [Fact]
        public void LuckyLadyFreeGamesKeepTheTopTableWithTheirTotal()
        {
            OnlineSlotTests.OpenOnlineSlot("luckylady");
            // Each cell's stars, shown as a free spin starts, are hidden as its icon is set (the scene
            // has no star clips, so each hide is logged).
            var log = new System.IO.StringWriter();
            // Console output is redirected to a writer so that the star-hide lines can be counted.
            var console = Console.Out;
            Console.SetOut(log);
            try
            {
                PlayFreeGames("BigWin", () =>
                {
                    Assert.True(Decor.Find("Top").gameObject.activeSelf);
                    // At least one hide per cell, 15 in all, since the last clear.
                    Assert.True(System.Text.RegularExpressions.Regex.Matches(log.ToString(), "No clip stars:hide").Count >= 15);
                    // Clearing after each spin makes every free spin meet the count on its own.
                    log.GetStringBuilder().Clear();
                });
            }
            finally
            {
                // Restored in finally, so a failed assertion does not leave Console redirected for
                // later tests.
                Console.SetOut(console);
            }
            // The top table is hidden once the free games end.
            Assert.False(Decor.Find("Top").gameObject.activeSelf);
        }
        [Fact]
        public void OliversBarShowsAWonLine()
        {
            WinALineAndSeeIt("oliversbar");
        }

        [Fact]
        public void OliversBarFreeGamesKeepTheirTopUp()
        {
            OnlineSlotTests.OpenOnlineSlot("oliversbar");
            PlayFreeGames("BigWinText", () => Assert.True(Decor.Find("FreespinTop").gameObject.activeSelf));
            // The free-games top is hidden again after the run.
            Assert.False(Decor.Find("FreespinTop").gameObject.activeSelf);
        }
        [Fact]
        public void SharkyShowsAWonLine()
        {
            WinALineAndSeeIt("sharky");
        }

        [Fact]
        public void SharkyFreeGamesSailABoatFromTheShipAndItsDiverFindsTheChests()
        {
            OnlineSlotTests.OpenOnlineSlot("sharky");
            // The run's whole win shows the chests' prizes too, each where the boat found it.
            PlayFreeGames("FreespinCenterInfoBack/BigWin", onStart: () =>
            {
                // The cell holding symbol 10; at index 7 the boat is looked up at
                // "Overlay/Cell7/Boat".
                var ship = GameState.CurrentGame.ReelSymbols.IndexOf(10);
                var boat = Decor.Find("Overlay/Cell" + ship + "/Boat").GetComponent<Animator>();
                // Before the first free spin, the boat sits at the ship's cell.
                Assert.True(boat.GetCurrentAnimatorStateInfo(0).IsName("boat_sitting"));
            });
            // After the run, no cell's boat is in its sitting state.
            Assert.All(Enumerable.Range(0, 15), i => Assert.False(Decor.Find("Overlay/Cell" + i + "/Boat").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("boat_sitting")));
        }
        [Fact]
        public void SecretElixirShowsAWonLineWithItsMultiplier()
        {
            // One won line, its reel 5 holding a multiplier.
            Func<int> multiplier = () => GameState.CurrentGame.ReelSymbols[12 + new[] { 1, 0, 2, 0, 2, 2, 0, 1, 1 }[GameState.CurrentGame.WinLines[0] - 1]];
            // The multiplier is read from the reel-5 cell of the first won line, using the table
            // entry at that line's number minus one; only spins with one won line and a multiplier
            // above 1 qualify.
            var shown = WinALineAndSeeIt("secretelixir", wanted: () => GameState.CurrentGame.WinLines.Count == 1 && multiplier() > 1);
            // The sprite number is the multiplier's 1-based place in the list: 10 gives
            // "multiplier4".
            var sprite = "multiplier" + (new List<int> { 2, 3, 5, 10, 20 }.IndexOf(multiplier()) + 1);
            var cells = Decor.Find("Overlay");
            // Each won cell of the shown line carries that multiplier sprite.
            Assert.All(shown.symbols.Take(Math.Abs(shown.winLinesCount)), cell => Assert.Equal(sprite, cells.GetChild(cell).Find("Multiplier").GetComponent<SpriteRenderer>().sprite.name));
        }

        [Fact]
        public void SecretElixirFreeGamesSwitchToTheirForegroundAndWild()
        {
            OnlineSlotTests.OpenOnlineSlot("secretelixir");
            PlayFreeGames("BigWin", () =>
            {
                Assert.True(Decor.Find("ForegroundFree").gameObject.activeSelf);
                // During free games, symbols 1 and 13 are drawn as "wild1" and every other symbol
                // keeps plain art.
                AssertReelArt(symbol => symbol == 1 || symbol == 13 ? "wild1" : null);
            });
            // After the run, the paid-spin foreground is back and the art is plain again.
            Assert.True(Decor.Find("Foreground").gameObject.activeSelf);
            AssertReelArt(symbol => null);
        }
        // A scatter win with no won line: every scatter framed, its win on the first, and no free games.
        private static void ScatterWinPaysWithoutFreeGames(string slot)
        {
            OnlineSlotTests.OpenOnlineSlot(slot);
            var game = GameState.CurrentGame;
            // Searches for a spin that paid scatters and won no line.
            for (int spin = 0; spin < 300 && !(GameState.FreeGame.ScatterScore > 0 && game.WinLines.Count == 0); spin++)
            {
                SpinAndSettle();
            }
            Assert.True(GameState.FreeGame.ScatterScore > 0 && game.WinLines.Count == 0);
            // After 40 more player steps the slot is still Idle, so no free games started.
            Player.Run(40);
            Assert.Equal(SlotGameState.Idle, Slot.slotState);

            var overlay = Decor.Find("Overlay");
            var framed = Enumerable.Range(0, 15).Where(i => overlay.GetChild(i).Find("Frame").GetComponent<SpriteRenderer>().sprite != null);
            // Exactly the cells holding symbol 8 are framed, in cell order.
            Assert.Equal(Enumerable.Range(0, 15).Where(i => game.ReelSymbols[i] == 8), framed);
            Assert.All(framed, cell => Assert.Equal("frame2", overlay.GetChild(cell).Find("Frame").GetComponent<SpriteRenderer>().sprite.name));
            // The line-score label shows the scatter win.
            Assert.Equal(StringUtil.FormatMoney(GameState.FreeGame.ScatterScore), overlay.Find("LineScore/Label").GetComponent<UILabel>().text);
            Assert.Equal(game.TotalWinScore, CommonHelper.SlotMenuInfoBar.Win);
            // Here the shown balance is the server balance plus the win, unlike after a free-game
            // run, where the two are equal.
            Assert.Equal(SessionData.Instance.Balance + game.TotalWinScore, SessionData.Instance.TempUserBalance);
        }

        [Fact]
        public void JustJewelsShowsAWonLineAndAScatterWin()
        {
            // The scatter check reopens the slot, so it does not depend on the line win before it.
            WinALineAndSeeIt("justjewels");
            ScatterWinPaysWithoutFreeGames("justjewels");
        }

        [Fact]
        public void SizzlingHotDeluxeShowsAWonLineAndAScatterWin()
        {
            WinALineAndSeeIt("sizzlinghotdeluxe");
            ScatterWinPaysWithoutFreeGames("sizzlinghotdeluxe");
        }
        [Fact]
        public void BananasShowsAWonLine()
        {
            WinALineAndSeeIt("bananas", lineScore: false);
            // The top table repeats the total win.
            Assert.Equal(StringUtil.FormatMoney(GameState.CurrentGame.TotalWinScore), Text("TopTable"));
        }

        [Fact]
        public void BananasFreeGamesKeepTheTopUp()
        {
            OnlineSlotTests.OpenOnlineSlot("bananas");
            PlayFreeGames("BigWin", () => Assert.True(Decor.Find("Top").gameObject.activeSelf));
            // The top is hidden again once the run ends.
            Assert.False(Decor.Find("Top").gameObject.activeSelf);
        }
        private class WinLineCounter : MonoBehaviour
        {
            public int Count;

            private void WinMessage(WMWinInfo info)
            {
                Count += info.line > 0 ? 1 : 0;
            }
        }

        [Fact]
        public void FruitInfoBoxShowsEachWonLineThenTheRiskPrompt()
        {
            // Opens the default offline slot.
            SlotTests.OpenOfflineSlot();
            // Stored answers for 9 lines: one that wins nothing, then the one that lists line 8 twice.
            SlotTests.OfflineAnswers(2, 21);
            var box = Slot.transform.Find("Main/InfoBox");
            // Tells whether the named part of the info box is active.
            Func<string, bool> shown = part => box.Find(part).gameObject.activeSelf;
            var seen = new List<string>();
            var lines = Slot.gameObject.AddComponent<WinLineCounter>();
            // Stops at the first spin that won lines without a scatter win.
            for (int spin = 0; spin < 50 && !(GameState.CurrentGame.WinLines.Count > 0 && GameState.FreeGame.ScatterScore == 0); spin++)
            {
                // Both are reset on every spin, so seen holds the last spin's lines only.
                seen.Clear();
                lines.Count = 0;
                SlotTests.Press("SpinMessage");
                // Pressing spin switches the box to its common part at once.
                Assert.True(shown("Common"));
                Assert.True(Loop.Until(() =>
                {
                    // Whenever the counter runs ahead of seen, the line number and score shown at
                    // that moment are stored.
                    if (lines.Count > seen.Count)
                    {
                        seen.Add(box.Find("Win/LineNumber").GetComponent<UILabel>().text + " " + box.Find("Win/LineScore").GetComponent<UILabel>().text);
                    }
                    return Slot.slotState == SlotGameState.Idle;
                }));
                Player.Run(30);
                // After a won spin the box offers the risk game; otherwise it shows the bet.
                Assert.True(GameState.CurrentGame.WinLines.Count > 0 ? shown("Risk") : shown("Bet"));
            }
            var wins = Slot.WinInfos();
            // The lines shown, in order, match the slot's win infos, a line listed twice included.
            Assert.Equal(wins.Select(w => w.line + " " + StringUtil.FormatMoney(w.amount)), seen);
            var last = wins.Last();
            var places = box.Find("Win/Table").GetComponentsInChildren<UI2DSprite>(true);
            // The table shows as many active places as the last win's length; passing true to
            // GetComponentsInChildren includes the inactive places in the search.
            Assert.Equal(Math.Abs(last.winLinesCount), places.Count(p => p.gameObject.activeSelf));
        }
        [Fact]
        public void AutoplaySpinsAfterAWonSpinPutTheFruitInfoBoxBackToItsInfo()
        {
            SlotTests.OpenOfflineSlot();
            // Stored answers for 9 lines: the pressed spin and autoplay's first spin win.
            SlotTests.OfflineAnswers(21, 21);
            var box = Slot.transform.Find("Main/InfoBox");
            Func<string, bool> shown = part => box.Find(part).gameObject.activeSelf;
            SlotTests.SpinAndWait();
            // The won spin leaves the box on its risk prompt.
            Assert.True(Loop.Until(() => shown("Risk")));
            var spins = 0;
            // Counts the spins autoplay starts.
            Slot.gameObject.AddComponent<SlotTests.SpinCounter>().Counted = () => spins++;

            SlotTests.Press("AutoplayMessage");
            // Starting autoplay puts the box back to its common part at once.
            Assert.True(shown("Common"));
            Assert.True(Loop.Until(() => spins == 2));
            // It is still common after two spins, although the first autoplay spin won.
            Assert.True(shown("Common"));
            // A second press stops autoplay.
            SlotTests.Press("AutoplayMessage");
            Assert.True(Loop.Until(() => Slot.slotState == SlotGameState.Idle));
        }

        [Fact]
        public void InfoPagesShowTheRewardsForTheLinesPlayed()
        {
            // Maps each slot to the Info child holding its rewards and the text expected for given
            // lines and bet. Olivers Bar and Sharky take the whole bet, bet times lines; Secret
            // Elixir's text is computed directly, so 9 lines give "225\n45".
            var pages = new Dictionary<string, KeyValuePair<string, Func<int, int, string>>>
            {
                { "bookofra", new KeyValuePair<string, Func<int, int, string>>("scatter", (lines, bet) => new BookOfRa.RewardInfo().GetInfoLabel(10, bet, lines)) },
                { "columbus", new KeyValuePair<string, Func<int, int, string>>("nine", (lines, bet) => new Columbus.RewardInfo().GetInfoLabel(9, bet, lines)) },
                { "luckylady", new KeyValuePair<string, Func<int, int, string>>("scatter", (lines, bet) => new LuckyLady.RewardInfo().GetInfoLabel(13, bet, lines)) },
                { "oliversbar", new KeyValuePair<string, Func<int, int, string>>("Symbol12", (lines, bet) => new OliversBar.RewardInfo().GetInfoLabel(12, bet * lines)) },
                { "sharky", new KeyValuePair<string, Func<int, int, string>>("Symbol12", (lines, bet) => new Sharky.RewardInfo().GetInfoLabel(12, bet * lines)) },
                { "secretelixir", new KeyValuePair<string, Func<int, int, string>>("scatter", (lines, bet) => 25 * lines + "\n" + 5 * lines) },
            };
            foreach (var page in pages)
            {
                SlotTests.OpenOfflineSlot(slot: page.Key);
                var label = Slot.transform.Find("Info/" + page.Value.Key).GetComponent<UILabel>();
                foreach (var lines in new[] { 9, 1 })
                {
                    // The press moves lines by a delta, so going from 9 to 1 presses -8.
                    SlotTests.Press("LinesMessage", lines - GameState.CurrentGame.Lines);
                    SlotTests.Press("ShowInfoMessage");
                    Player.Run(2);
                    // The page shows the rewards for bet 1.
                    Assert.Equal(page.Value.Value(lines, 1), label.text);
                    // A bet changed while the page is shown changes its rewards.
                    SlotTests.Press("BetMessage", 1);
                    // After the bet press, the page shows the rewards for bet 2.
                    Assert.Equal(page.Value.Value(lines, 2), label.text);
                    SlotTests.Press("BetMessage", -1);
                    // The bet is put back and the page closed, so the next pass starts from bet 1
                    // with the page shut.
                    SlotTests.Press("ShowInfoMessage");
                }
            }
        }

        [Fact]
        public void RewardInfoLabelsPayTheBetAndTheScatterTheWholeBet()
        {
            var bookOfRa = new BookOfRa.RewardInfo();
            // Symbol 6 at bet 2 and 10 lines scales with the bet alone: 1500 is 750 per bet unit,
            // and its entries reach down to a line length of 2.
            Assert.Equal("5 - 1500\n4 - 200\n3 - 60\n2 - 10", bookOfRa.GetLabel(6, 2, 10));
            // Scatter symbol 10 scales with the whole bet, 2 times 10: 4000 is 200 per unit. It
            // has no entry for 2, and its text ends with a newline.
            Assert.Equal("5 - 4000\n4 - 400\n3 - 40\n", bookOfRa.GetLabel(10, 2, 10));
            // Matches the labels above: symbol 6 pays from a line length of 2, symbol 1 from 3.
            Assert.Equal(2, bookOfRa.GetMinLineLength(6));
            Assert.Equal(3, bookOfRa.GetMinLineLength(1));
            Assert.Equal("5 - 500\n4 - 150\n3 - 30\n2 - 10", new Columbus.RewardInfo().GetLabel(6, 2, 10));
            Assert.Equal("18000\n5000\n500\n20", new LuckyLady.RewardInfo().GetX2InfoLabel(12, 1, 10));
            Assert.Equal("10000\n400\n100\n40", new LuckyLady.RewardInfo().GetInfoLabel(13, 2, 10));
            // Sharky's label takes the symbol and the whole bet as its only arguments.
            Assert.Equal("400\n100\n20\n", new Sharky.RewardInfo().GetInfoLabel(1, 2));
        }

        [Fact]
        public void TheScatterCountGivesEachSlotItsFreeSpins()
        {
            // Slot, its scatters on the reels, and the free spins they give (0: none).
            var cases = new List<Tuple<string, int[], int>>
            {
                Tuple.Create("bookofra", new[] { 10, 10 }, 0), Tuple.Create("bookofra", new[] { 10, 10, 10 }, 10),
                Tuple.Create("columbus", new[] { 10, 11, 12 }, 10), Tuple.Create("luckylady", new[] { 13, 13, 13, 13 }, 15),
                Tuple.Create("oliversbar", new[] { 15, 15, 15 }, 20), Tuple.Create("secretelixir", new[] { 12, 12, 12 }, 12),
                Tuple.Create("bananas", new[] { 13, 13, 13 }, 45), Tuple.Create("bananas", new[] { 13, 13 }, 0),
                Tuple.Create("sharky", new[] { 10, 11 }, 10), Tuple.Create("sharky", new[] { 10, 11, 11 }, 0),
            };
            foreach (var test in cases)
            {
                SlotTests.OpenOfflineSlot(slot: test.Item1);
                // Fills every cell with symbol 2, then places the scatters at cells 0, 4, 8 and so
                // on.
                var symbols = Enumerable.Repeat(2, 15).ToList();
                for (int i = 0; i < test.Item2.Length; i++)
                {
                    symbols[i * 4] = test.Item2[i];
                }
                GameState.CurrentGame.ReelSymbols = symbols;
                for (int reel = 0; reel < 5; reel++)
                {
                    // All five reels are stopped before the win lines are completed, so the slot
                    // settles on the symbols set above.
                    SlotTests.Press("StopReelMessage", reel);
                }
                SlotTests.Press("ShowWinLinesCompletedMessage");
                Assert.True(Loop.Until(() => GameState.CurrentGame.IsDone));
                // The next spin shows whether free games started: bananas with three 13s shows
                // "Free spin 1 of 45", and with two 13s shows "Good luck!".
                SlotTests.Press("SpinStartMessage");
                Assert.Equal(test.Item3 > 0 ? "Free spin 1 of " + test.Item3 : "Good luck!", Text("Infobox"));
            }
        }
    }
}
