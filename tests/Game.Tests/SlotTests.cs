/*
 * Offline slot tests, together with the helpers other test classes call to open and drive a slot.
 * OpenOfflineSlot resets the loop into offline play mode, stores the starting balance in the prefs
 * and opens the slot in SlotmenuDemo. Press broadcasts a message through the slot's hierarchy and
 * runs one frame, and SpinAndWait presses spin and waits for the state to leave Spin.
 * OfflineAnswers uses reflection to swap OfflineModeStorage's private static random source for a
 * queue of fixed values. The facts check that the bet is charged at the spin, that the win is
 * credited at the next spin, and how bet, lines and messages behave.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Core.Server;
using UnitySlot;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class SlotTests
    {
        private static SessionData Session
        {
            get { return SessionData.Instance; }
        }

        private static SlotController Slot
        {
            get { return CommonHelper.SlotController; }
        }

        // The demo slot scene as the host builds it, in offline mode.
        public static void OpenOfflineSlot(int balance = 500, string slot = "fruit")
        {
            Loop.Reset();
            Session.IsOfflineMode = true;
            Session.IsRealMode = false;
            // Offline, the session's balance follows this pref; ASpinTheBalanceCannotPayIsRefused
            // changes it mid-test and sees Balance change with it.
            GamePrefs.Add("OfflineBalance", balance);
            Host.Scenes.Register();
            Loop.OpenSlot(slot, "SlotmenuDemo");
        }

        // Offline spins draw their stored answer with this: the entries given, in turn, then any.
        private sealed class StoredAnswers : System.Random
        {
            /// <summary>
            /// Entries are used first in, first out, one per call to Next(min, max).
            /// </summary>
            private readonly Queue<int> entries;

            public StoredAnswers(int[] entries)
            {
                this.entries = new Queue<int>(entries);
            }

            public override int Next(int min, int max)
            {
                // A stored entry is returned as it is, with min and max ignored. Only once the
                // queue is empty does the call fall back to an ordinary random draw within the
                // range.
                return entries.Count > 0 ? entries.Dequeue() : base.Next(min, max);
            }
        }

        // The next offline spins answer with these stored entries for their line count.
        public static void OfflineAnswers(params int[] entries)
        {
            // The field is static, so SetValue takes null as its target. Every later offline draw
            // in the process goes through the new source until it is replaced.
            typeof(OfflineModeStorage).GetField("rnd", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new StoredAnswers(entries));
        }

        public static void Press(string message, object argument = null)
        {
            // DontRequireReceiver lets a message reach the slot's hierarchy even when no script
            // handles it; the one frame afterwards lets the handlers' effects show.
            Slot.gameObject.BroadcastMessage(message, argument, SendMessageOptions.DontRequireReceiver);
            Player.Frame();
        }

        public static void SpinAndWait()
        {
            Press("SpinMessage");
            // Returns as soon as the state is anything but Spin, such as Idle or Bonus, so callers
            // check which state the spin ended in.
            Assert.True(Loop.Until(() => Slot.slotState != SlotGameState.Spin));
        }

        [Fact]
        public void FromTheStartTheOfflineSlotSpinsAndPaysItsWonLines()
        {
            Loop.Reset();
            Host.Scenes.Register();
            SceneManager.LoadScene("SplashScreen");
            // After a plain reset, the start from the splash leads to the offline demo slot; the
            // test then waits until the session reports the slot menu loaded.
            Assert.True(Loop.Until(() => SceneManager.GetActiveScene().name == "SlotmenuDemo"));
            Assert.True(Loop.Until(() => SessionData.Instance.IsSlotMenuLoaded));
            // The reel renderers come in hierarchy order; the first 15 must show the sprites for
            // the spin's 15 reel symbols.
            var cells = GameObject.Find("SlotMenuGameContainer/Main/Reels").GetComponentsInChildren<SpriteRenderer>();

            for (int spin = 0; spin < 50 && GameState.CurrentGame.TotalWinScore == 0; spin++)
            {
                var balance = Session.Balance;
                SpinAndWait();
                var game = GameState.CurrentGame;
                // A spin takes its bet at once but does not add its own win yet. The win is
                // credited with the next spin, so that spin changes the balance by win − bet.
                Assert.Equal(balance - game.TotalBet, Session.Balance);
                Assert.Equal(game.TotalWinScore, CommonHelper.SlotMenuInfoBar.Win);
                for (int i = 0; i < 15; i++)
                {
                    Assert.Equal("symbol" + game.ReelSymbols[i], cells[i].sprite.name);
                }
            }
            var win = GameState.CurrentGame.TotalWinScore;
            Assert.True(win > 0);
            var before = Session.Balance;
            SpinAndWait();
            Assert.Equal(before + win - GameState.CurrentGame.TotalBet, Session.Balance);
        }

        [Fact]
        public void BetLinesAndMaxBetChangeWhatTheNextSpinCosts()
        {
            OpenOfflineSlot();
            var game = GameState.CurrentGame;
            // The starting total bet is 9, a bet of 1 on 9 lines. Raising the bet to 2 gives
            // 18.00. One more line wraps from 9 to 1, for a total of 2. Max bet sets 9 lines and
            // 450 (50 × 9), which the spin takes from 500, leaving 50.
            Assert.Equal(9, game.TotalBet);

            Press("BetMessage", 1);
            Assert.Equal(2, game.Bet);
            Assert.Equal("18.00", GameObject.Find("InfoBar/BetSum").GetComponent<UILabel>().text);
            Press("LinesMessage", 1);
            Assert.Equal(1, game.Lines);
            Assert.Equal(2, game.TotalBet);
            Press("MaxBetMessage");
            Assert.Equal(9, game.Lines);
            Assert.Equal(450, game.TotalBet);

            SpinAndWait();
            Assert.Equal(500 - 450, Session.Balance);
        }

        [Fact]
        public void AReopenedSlotKeepsItsBetAndLines()
        {
            OpenOfflineSlot();
            Press("BetMessage", 1);
            Press("LinesMessage", 1);
            // Opening the same slot again keeps a bet of 2 on 1 line.
            Loop.OpenSlot("fruit", "SlotmenuDemo");
            Assert.Equal(2, GameState.CurrentGame.TotalBet);
            Assert.Equal("2.00", GameObject.Find("InfoBar/BetSum").GetComponent<UILabel>().text);
        }

        [Fact]
        public void AutoplaySpinsUntilItIsStopped()
        {
            OpenOfflineSlot();
            var spins = 0;
            // Counts SpinStartMessage, which the slot sends at the start of each spin, including
            // autoplay spins.
            var counter = Slot.gameObject.AddComponent<SpinCounter>();
            counter.Counted = () => spins++;

            Press("AutoplayMessage");
            Assert.True(Loop.Until(() => spins >= 3));
            // The second press stops autoplay. Once idle, 200 more runs must start no further
            // spins.
            Press("AutoplayMessage");
            Assert.True(Loop.Until(() => Slot.slotState == SlotGameState.Idle));
            var stopped = spins;
            Player.Run(200);
            Assert.Equal(stopped, spins);
            Assert.False(Slot.IsAutoplay);
        }

        internal class SpinCounter : MonoBehaviour
        {
            public Action Counted;

            private void SpinStartMessage()
            {
                Counted();
            }
        }

        [Fact]
        public void ASpinTheBalanceCannotPayIsRefused()
        {
            OpenOfflineSlot(20);
            // With 20 coins, max bet and then spin is refused. The slot stays idle, the balance
            // stays at 20, the total bet reads 18 and NotEnoughMoney opens. With only 5 coins, the
            // refused spin opens Bankrupt instead.
            Press("MaxBetMessage");
            Press("SpinMessage");

            Assert.Equal(SlotGameState.Idle, Slot.slotState);
            Assert.Equal(20, Session.Balance);
            Assert.Equal(18, GameState.CurrentGame.TotalBet);
            Assert.True(PopupManager.IsPopupOpened("NotEnoughMoney"));

            GamePrefs.Add("OfflineBalance", 5);
            PopupManager.CloseAllPopups();
            Press("SpinMessage");
            Assert.True(PopupManager.IsPopupOpened("Bankrupt"));
            Assert.Equal(5, Session.Balance);

            // The not-enough-money popup's continue button spins at the lowered bet and closes it.
            GamePrefs.Add("OfflineBalance", 20);
            PopupManager.CloseAllPopups();
            Press("MaxBetMessage");
            Press("SpinMessage");
            UnityEngine.Object.FindObjectOfType<NotEnoughMoneyController>().ContinueSpin();
            // The continued spin costs the total bet of 18, so 20 leaves a balance of exactly 2,
            // and the popup closes.
            Assert.True(Loop.Until(() => Slot.slotState == SlotGameState.Idle && Session.Balance == 2));
            Assert.False(PopupManager.IsPopupOpened("NotEnoughMoney"));
            Assert.Equal(18, GameState.CurrentGame.TotalBet);
        }

        // A scatter win with no won line (line 0) is shown by the info boxes and credited offline.
        [Fact]
        public void OfflineAScatterWinIsShownAndCredited()
        {
            foreach (var slot in new[] { "fruit", "monkey2" })
            {
                OpenOfflineSlot(100000, slot);
                // Four lines fewer than the starting nine; a 100000 balance leaves room for up to
                // 1500 spins while waiting for a scatter. The captured log must contain no
                // "Exception".
                Press("LinesMessage", -4);
                var log = new StringWriter();
                var console = Console.Out;
                Console.SetOut(log);
                try
                {
                    for (int spin = 0; spin < 1500 && GameState.FreeGame.ScatterScore == 0; spin++)
                    {
                        SpinAndWait();
                    }
                }
                finally
                {
                    Console.SetOut(console);
                }
                Assert.True(GameState.FreeGame.ScatterScore > 0);
                Assert.DoesNotContain("Exception", log.ToString());
                // The win shown (the scatter's and any line's) is credited with the next spin.
                var before = Session.Balance;
                var win = GameState.CurrentGame.TotalWinScore;
                SpinAndWait();
                Assert.Equal(before + win - GameState.CurrentGame.TotalBet, Session.Balance);
            }
        }

        [Fact]
        public void TheSlotScriptsGetTheSpinMessagesInOrder()
        {
            OpenOfflineSlot();
            var log = new StringWriter();
            var console = Console.Out;
            Console.SetOut(log);
            try
            {
                for (int spin = 0; spin < 50 && GameState.CurrentGame.WinLines.Count == 0; spin++)
                {
                    // The log is cleared before each spin, so the order below is read from the
                    // last spin only, the first one that won lines.
                    log.GetStringBuilder().Clear();
                    SpinAndWait();
                }
            }
            finally
            {
                Console.SetOut(console);
            }
            var order = new[] { "SpinStartMessage", "SpinCompleteMessage", "WinMessage", "ShowWinLinesCompletedMessage" }
                .Select(m => log.ToString().IndexOf("-->> " + m + " >>>", StringComparison.Ordinal)).ToList();
            Assert.DoesNotContain(-1, order);
            Assert.Equal(order.OrderBy(i => i), order);
        }

        [Fact]
        public void WonLinesBecomeWinInfosWithTheCellsOfTheirPattern()
        {
            OpenOfflineSlot();
            var game = GameState.CurrentGame;
            game.WinLines = new List<int> { 4, 1 };
            game.WinLinesLength = new List<int> { 3, -4 };
            game.LinesScore = new Dictionary<int, double> { { 4, 10 }, { 1, 25 } };
            GameState.FreeGame.ScatterScore = 6;

            var wins = Slot.WinInfos();

            Assert.Equal(3, wins.Count);
            Assert.Equal(new[] { 0, 4, 8, 10, 12 }, wins[0].symbols);
            Assert.Equal(3, wins[0].winLinesCount);
            Assert.Equal(10, wins[0].amount);
            Assert.Equal(new[] { 13, 10, 7, 4, 1 }, wins[1].symbols);
            Assert.Equal(-4, wins[1].winLinesCount);
            Assert.Equal(0, wins[2].line);
            Assert.Equal(6, wins[2].amount);
            // The scatter score is shared game state, so it is set back to 0 after the check.
            GameState.FreeGame.ScatterScore = 0;
        }

        [Fact]
        public void MaxBetStaysWithinTheSlotsMaximumAndLinesCycle()
        {
            OpenOfflineSlot();
            // With a maximum bet of 100, max bet stops the bet at 10. Lines go from 9 down 1 to 8,
            // then up 2 past 9 back round to 1. The bet steps down from 10 to 5. MaxBet is set
            // back to 0 in finally.
            Session.MaxBet = 100;
            try
            {
                Press("MaxBetMessage");
                Assert.Equal(10, GameState.CurrentGame.Bet);
                Press("LinesMessage", -1);
                Assert.Equal(8, GameState.CurrentGame.Lines);
                Press("LinesMessage", 2);
                Assert.Equal(1, GameState.CurrentGame.Lines);
                Press("BetMessage", -1);
                Assert.Equal(5, GameState.CurrentGame.Bet);
            }
            finally
            {
                Session.MaxBet = 0;
            }
        }
    }
}
