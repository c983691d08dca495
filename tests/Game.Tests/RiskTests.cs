/*
 * Runs the slot's double-or-nothing round end to end in offline slots. WinASpin spins until there
 * is a paid win, Double presses the double message and enters the Risk state, and WaitForStep
 * blocks until a pick is resolved. Each test then picks, waits and checks the win score, balance,
 * history and slot state against the result. Every step works on shared singletons left by the
 * previous one, so calls must run in the order spin, double, pick, wait.
 */
using System.Linq;
using Core.Server;
using UnitySlot;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RiskTests
    {
        private static SessionData Session
        {
            get { return SessionData.Instance; }
        }

        private static SlotController Slot
        {
            get { return CommonHelper.SlotController; }
        }

        // Spins the open slot until a paid spin wins (a scatter win starts free games instead).
        public static double WinASpin()
        {
            // Because && binds tighter than ||, the online check only counts when not offline.
            // Spinning stops after 300 spins, and the assert below then fails instead of looping
            // forever.
            for (int spin = 0; spin < 300 && (GameState.CurrentGame.TotalWinScore == 0 || GameState.FreeGame.ScatterScore > 0
                || !Session.IsOfflineMode && GameState.CurrentGame.LastResponse.Contains("\"last\":")); spin++)
            {
                SlotTests.SpinAndWait();
            }
            Assert.True(GameState.CurrentGame.TotalWinScore > 0);
            return GameState.CurrentGame.TotalWinScore;
        }

        public static void Double()
        {
            SlotTests.Press("DoubleMessage");
            Assert.Equal(SlotGameState.Risk, Slot.slotState);
            Player.Run(20);
        }

        // Waits until the step's result is shown and the next pick is taken, or the game handed back.
        public static void WaitForStep()
        {
            // The first wait ends once a result is on show or the game is back to Idle. The second
            // ends once the next pick is taken. On a loss, Idle ends both waits at once. Either
            // wait fails after Loop.Until's default 60 seconds.
            Assert.True(Loop.Until(() => Slot.slotState == SlotGameState.Idle || Slot.IsRiskWaiting));
            Assert.True(Loop.Until(() => Slot.slotState == SlotGameState.Idle || !Slot.IsRiskWaiting));
        }

        [Fact]
        public void OfflineRedOrBlackDoublesTheWinOrLosesItAndHandsBack()
        {
            SlotTests.OpenOfflineSlot(100000, "bookofra");
            Assert.Equal(DoubleType.RedBlack, Slot.doubleType);
            var game = Slot.transform.Find("Risk/RedBlack").GetComponent<RedBlackRiskController>();
            var current = Slot.transform.Find("Risk/RedBlack/History/Current").GetComponent<SpriteRenderer>();
            // Includes inactive renderers. Where is deferred, so each history.Last() enumerates
            // the children again and sees the latest sprites.
            var history = Slot.transform.Find("Risk/RedBlack/History").GetComponentsInChildren<SpriteRenderer>(true).Where(r => r.name.StartsWith("Slot"));
            bool sawWin = false, sawLoss = false;
            // Runs at most 40 rounds and stops early once both outcomes are seen. The final assert
            // fails if chance never produced both.
            for (int round = 0; round < 40 && !(sawWin && sawLoss); round++)
            {
                var win = WinASpin();
                // The win is not yet in the balance. With a win of 50 and a balance of 1000, a won
                // double collects to 1100, while a loss stays at 1000.
                var balance = Session.Balance;
                Double();
                Assert.Equal(1, Slot.RiskStep);
                // The card, awake before the risk part was first shown, turned back for the step.
                Assert.True(Slot.transform.Find("Risk/RedBlack/Card").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Back"));

                // Always picking red means a win shows red in history and a loss shows black on
                // the current card.
                game.RedChoice();
                WaitForStep();

                if (GameState.CurrentGame.IsDoubleWin)
                {
                    sawWin = true;
                    Assert.Equal(2 * win, GameState.CurrentGame.TotalWinScore);
                    Assert.Equal("red", history.Last().sprite.name);
                    Assert.Equal(2, Slot.RiskStep);
                    // Collecting the doubled win ends the risk game and credits the balance.
                    Slot.RiskGameEnded();
                    Assert.Equal(balance + 2 * win, Session.Balance);
                }
                else
                {
                    sawLoss = true;
                    Assert.Equal("black", current.sprite.name);
                    Assert.Equal(SlotGameState.Idle, Slot.slotState);
                    Assert.Equal(balance, Session.Balance);
                }
                Assert.Equal(SlotGameState.Idle, Slot.slotState);
                Assert.True(Slot.mainGame.activeSelf);
                // Zeroing the win makes the next WinASpin spin again instead of reusing this win.
                GameState.CurrentGame.TotalWinScore = 0;
            }
            Assert.True(sawWin && sawLoss);
        }

        // Island doubles on its own game: `red` taps its pick, and its history shows the colour.
        [Fact]
        public void IslandDoublesOnItsOwnRedBlackGame()
        {
            SlotTests.OpenOfflineSlot(100000, "island");
            var items = Slot.transform.Find("Risk/RedBlack/History").GetComponentsInChildren<Island.DGHistoryitem>(true);
            WinASpin();
            Double();
            Host.Scenes.Press("red");
            WaitForStep();
            // The first history item shows Red exactly when the red pick won, and shows Black
            // otherwise, never both.
            Assert.Equal(GameState.CurrentGame.IsDoubleWin, items[0].Red.activeSelf);
            Assert.NotEqual(items[0].Red.activeSelf, items[0].Black.activeSelf);
        }

        [Fact]
        public void OfflineFiveCardsJudgeThePickAgainstTheOpenDealerCard()
        {
            SlotTests.OpenOfflineSlot(100000);
            Assert.Equal(DoubleType.FiveCards, Slot.doubleType);
            var game = Slot.transform.Find("Risk/FiveCards").GetComponent<FiveCardsRiskController>();
            bool sawWin = false, sawLoss = false, sawForward = false;
            for (int round = 0; round < 60 && !(sawWin && sawLoss && sawForward); round++)
            {
                var win = WinASpin();
                Double();
                // Makes up to five picks per round. A loss returns to Idle and ends the loop
                // early.
                for (int step = 1; Slot.slotState == SlotGameState.Risk && step <= 5; step++)
                {
                    Assert.True(game.Cards[0].openCard);
                    // Cards[0] holds the open dealer card. After the tap, the picked value is read
                    // from Cards[3].
                    var dealer = game.Cards[0].card.IntValue;
                    var before = GameState.CurrentGame.TotalWinScore;
                    game.ThirdCardTapped();
                    WaitForStep();

                    var picked = game.Cards[3].card.IntValue;
                    // A tie counts as a double win but keeps the score. With a dealer of 7, a pick
                    // of 9 doubles, 7 keeps the score and 5 loses back to Idle.
                    Assert.Equal(picked >= dealer, GameState.CurrentGame.IsDoubleWin);
                    if (picked > dealer)
                    {
                        sawWin = true;
                        Assert.Equal(2 * before, GameState.CurrentGame.TotalWinScore);
                    }
                    else if (picked == dealer)
                    {
                        sawForward = true;
                        Assert.Equal(before, GameState.CurrentGame.TotalWinScore);
                    }
                    else
                    {
                        sawLoss = true;
                        Assert.Equal(SlotGameState.Idle, Slot.slotState);
                    }
                }
                // Five picks without a loss leave the game in Risk, so the win is collected here.
                if (Slot.slotState == SlotGameState.Risk)
                {
                    Slot.RiskGameEnded();
                }
                GameState.CurrentGame.TotalWinScore = 0;
            }
            Assert.True(sawWin && sawLoss && sawForward);

            // No player card repeats the open dealer card; each answer's first card is the next one.
            var open = OfflineDouble.GDC();
            for (int step = 0; step < 500; step++)
            {
                // The argument cycles through 1 to 4. Each deal is checked against the previous
                // deal's first card.
                var cards = OfflineDouble.FCD(1 + step % 4).Cards;
                Assert.DoesNotContain(open, cards.Skip(1));
                open = cards[0];
            }
        }

        [Fact]
        public void TheRiskGameEndsAfterTheLastAllowedDouble()
        {
            SlotTests.OpenOfflineSlot();
            WinASpin();
            Double();
            var step = Slot.transform.Find("Risk/Step").GetComponent<RiskStepController>();
            Assert.Equal(1, step.step);

            // Setting both step counters past MaxDoublesCount and then sending the next-step
            // message must end the risk game. The state must be back to Idle and the Risk
            // container gone.
            Slot.RiskStep = step.step = step.MaxDoublesCount + 1;
            Slot.gameObject.BroadcastMessage("DoubleNextStepMessage");

            Assert.Equal(SlotGameState.Idle, Slot.slotState);
            Assert.False(GameObject.Find("SlotMenuGameContainer/Risk") != null);
        }
    }
}
