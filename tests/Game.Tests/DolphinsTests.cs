/*
 * Tests of the dolphins slot's reel machines, ReelsMode and ReelsView, and of the BaseStateMachine
 * they use. The first two tests drive a loaded slot through SlotTests helpers and read the
 * machines' states, the InfoBox label and counts of active children. The last builds a machine on
 * a bare GameObject with RecordingState children, to check how SetState ends one state and starts
 * the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Scripts.UI.Slots.Shared.StateMachine;
using Slots.Scripts.UI.Slots.Dolphins.ReelsState;
using UnitySlot;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DolphinsTests
    {
        /// <summary>
        /// Numbers of the ReelsView states that the tests compare against View.State.
        /// </summary>
        private const int Idle = 0, WonLine = 1, FreeStart = 2, FreeEnd = 3, ShowLines = 4;

        private static SlotController Slot
        {
            get { return CommonHelper.SlotController; }
        }

        private static ReelsMode Mode
        {
            get { return Slot.GetComponentInChildren<ReelsMode>(); }
        }

        private static ReelsView View
        {
            get { return Slot.GetComponentInChildren<ReelsView>(); }
        }

        private static string Info
        {
            get { return Slot.transform.Find("Main/InfoBox").GetComponent<UILabel>().text; }
        }

        /// <summary>
        /// Counts the direct children of the object at path that are active themselves. It is used
        /// for drawn lines and line-number markers.
        /// </summary>
        private static int Active(string path)
        {
            return Slot.transform.Find(path).Cast<Transform>().Count(t => t.gameObject.activeSelf);
        }

        [Fact]
        public void TheReelsMachineShowsLinesWinsAndPlaysItsFreeGames()
        {
            GarageTests.OpenNewerSlot("dolphins");
            Player.Run(5);
            Assert.Equal(0, Mode.State);
            Assert.Equal(Idle, View.State);
            Assert.Equal("Place your bets", Info);

            // One line: the view shows the played lines and the markers follow.
            SlotTests.Press("LinesMessage", 1);
            Assert.Equal(ShowLines, View.State);
            Assert.Equal(1, Active("Main/ReelsView/Lines"));
            Assert.Equal(1, Active("Main/LineNumbers"));
            SlotTests.Press("LinesMessage", 8);
            // After the second lines message, nine line-number markers are active.
            Assert.Equal(9, Active("Main/LineNumbers"));

            // A won line stays shown with the win in the info box; then, on one line (the cheapest
            // spin), until three dolphins come up.
            var game = GameState.CurrentGame;
            // Up to 50 spins until any win. The win may already come from scatters, which the next
            // check tells apart.
            for (int spin = 0; spin < 50 && game.TotalWinScore == 0; spin++)
            {
                SlotTests.SpinAndWait();
            }
            // No free games yet: the won line is checked first, then the slot goes down to one
            // line and spins up to 700 times until the scatters come up.
            if (GameState.FreeGame.ScatterScore == 0)
            {
                Assert.Equal(WonLine, View.State);
                Assert.Equal("You win " + StringUtil.FormatMoney(game.TotalWinScore), Info);
                SlotTests.Press("LinesMessage", 1);
                for (int spin = 0; spin < 700 && GameState.FreeGame.ScatterScore == 0; spin++)
                {
                    SlotTests.SpinAndWait();
                }
            }
            // Three dolphins: the free games' screen, then fifteen free spins counted in the info box.
            Assert.True(GameState.FreeGame.ScatterScore > 0);
            // The series' total: the win that started it and what the free spins add to the balance.
            var won = game.TotalWinScore - Core.Server.SessionData.Instance.TempUserBalance;
            Assert.Equal(1, Mode.State);
            Assert.Equal(FreeStart, View.State);
            Assert.True(Loop.Until(() => Info.StartsWith("Free spin")));
            // The spin counter is formatted with two decimals.
            Assert.Equal("Free spin 1.00 of 15.00", Info);

            // A limit of 90 is passed to Until here, to give the fifteen free spins time to run.
            Assert.True(Loop.Until(() => View.State == FreeEnd, 90));
            var prize = Slot.transform.Find("Main/ReelsView/FreeGamesEnd/Prize").GetComponent<UILabel>().text;
            Assert.Equal("You win " + prize + " in free games", Info);
            Assert.Equal(StringUtil.FormatMoney(won + Core.Server.SessionData.Instance.TempUserBalance), prize);
            Assert.True(Loop.Until(() => Mode.State == 0 && Slot.slotState == SlotGameState.Idle));
            Assert.Equal(Idle, View.State);
        }

        // Two dolphins are shown but only three start the free games, which hold the round until
        // their screen has been up four seconds.
        [Fact]
        public void OnlyThreeScattersStartTheFreeGames()
        {
            SlotTests.OpenOfflineSlot(500, "dolphins");
            Player.Run(5);
            var game = GameState.CurrentGame;
            foreach (var scatters in new[] { 2, 3 })
            {
                // The first scatters cells get symbol 13, counted as scatters here, and every
                // other cell gets 1. 2 runs before 3, so the free games are still on for the
                // checks after the loop.
                game.ReelSymbols = Enumerable.Range(0, 15).Select(cell => cell < scatters ? 13 : 1).ToList();
                game.IsDone = true;
                SlotTests.Press("ShowWinLinesCompletedMessage");
                // The message clears IsDone. After 25 frames, two scatters have let the round
                // finish with ReelsMode still in 0, while three have moved it to 1 and keep the
                // round open.
                Assert.False(game.IsDone);
                Player.Run(25);
                Assert.Equal(scatters == 2, game.IsDone);
                Assert.Equal(scatters == 2 ? 0 : 1, Mode.State);
            }
            Assert.Equal(FreeStart, View.State);
            Player.Run(80);
            Assert.True(game.IsDone);
        }

        [Fact]
        public void TheBaseMachineKeepsOnlyItsCurrentStateActive()
        {
            Loop.Reset();
            // The machine is built twice. With onlyComponent false, states are shown by activating
            // their objects; with true, by enabling the component (see on).
            foreach (var onlyComponent in new[] { false, true })
            {
                var root = new GameObject("Machine");
                // The root stays inactive while the private fields are set, and is activated only
                // once stateRoots and onlyComponent are in place.
                root.SetActive(false);
                var machine = root.AddComponent<BaseStateMachine>();
                var first = new GameObject("First").AddComponent<RecordingState>();
                var second = new GameObject("Second").AddComponent<RecordingState>();
                first.transform.SetParent(root.transform);
                second.transform.SetParent(root.transform);
                first.FailOnEnd = true;
                // Index 0 is first, 1 is null and 2 is second, so SetState takes these indices.
                Host.SlotScene.Set(machine, "stateRoots", new MonoBehaviour[] { first, null, second });
                Host.SlotScene.Set(machine, "onlyComponent", onlyComponent);
                root.SetActive(true);
                Player.Run(1);
                Func<RecordingState, bool> on = s => onlyComponent ? s.enabled : s.gameObject.activeSelf;

                Assert.Equal(0, machine.State);
                Assert.True(on(first) && !on(second));
                // The first state's end throws; that is logged and the switch still happens.
                machine.SetState(2, "lines", 5);
                // The extra SetState arguments reach the new state's OnStartState unchanged,
                // together with the machine itself.
                Assert.Equal(new object[] { "lines", 5 }, second.Args);
                Assert.Same(machine, second.Machine);
                Assert.Equal(1, first.Ended);
                Assert.True(!on(first) && on(second));
                // A null root is a state with nothing to show.
                machine.SetState(1);
                Assert.Equal(1, machine.State);
                Assert.Equal(1, second.Ended);
                Assert.True(!on(first) && !on(second));
                // Setting -1 is accepted and stored as the state.
                machine.SetState(-1);
                Assert.Equal(-1, machine.State);
            }
        }

        /// <summary>
        /// Records what the machine passes in. OnEndState counts before it may throw, so Ended also
        /// counts an end that failed.
        /// </summary>
        private class RecordingState : MonoBehaviour, IStateMachineState
        {
            public bool FailOnEnd;
            public IStateMachine Machine;
            public object[] Args;
            public int Ended;

            public void OnStartState(IStateMachine stateMachine, params object[] args)
            {
                Machine = stateMachine;
                Args = args;
            }

            public void OnEndState()
            {
                Ended++;
                if (FailOnEnd)
                {
                    throw new System.InvalidOperationException("end");
                }
            }
        }
    }
}
