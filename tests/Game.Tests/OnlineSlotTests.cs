/*
 * Plays real-mode slots against GameServerProxy and checks that the client follows the server's
 * answers. OpenOnlineSlot goes from the splash to the Gamehall, waits for the user data from
 * ServerHelper, then opens the named slot. The tests drive the slot with SlotTests' broadcast
 * messages. After each spin TempUserBalance holds the server's balance, and Balance catches up
 * once the spin's win is settled, as shown by free games, level-ups, bonuses and both risk games.
 * A component added to the slot object counts free games from SpinCompleteMessage.
 */
using Core.Server;
using UnitySlot;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class OnlineSlotTests
    {
        private static SessionData Session
        {
            get { return SessionData.Instance; }
        }

        private static SlotController Slot
        {
            get { return CommonHelper.SlotController; }
        }

        // From the start against the game-server stand-in, to the slot's scene as the hall opens it.
        public static void OpenOnlineSlot(string slot)
        {
            Loop.Reset("real");
            Host.Scenes.Register();
            SceneManager.LoadScene("SplashScreen");
            Assert.True(Loop.Until(() => SceneManager.GetActiveScene().name == "Gamehall"));
            var loaded = false;
            // The user data must have arrived, signalled by the callback, before the slot is
            // opened.
            ServerHelper.LoadUserData(() => loaded = true);
            Assert.True(Loop.Until(() => loaded));
            Loop.OpenSlot(slot);
        }

        [Fact]
        public void OnlineSpinsGoToTheServerAndItsFreeGamesArePlayed()
        {
            OpenOnlineSlot("bookofra");
            var game = GameState.CurrentGame;
            var freeSpins = 0;
            var sawLast = false;
            // Added to the slot's own GameObject, so the messages the slot sends reach it; the
            // callback records how many free games ran and whether the final one came.
            var counter = Slot.gameObject.AddComponent<FreeGameCounter>();
            counter.Counted = last =>
            {
                freeSpins++;
                sawLast = last;
            };
            // One line, so the new player's balance lasts until the scatters come.
            SlotTests.Press("LinesMessage", 1);
            for (int spin = 0; spin < 400 && GameState.FreeGame.ScatterScore == 0; spin++)
            {
                SlotTests.SpinAndWait();
                // Every spin must come back without an error and with 15 reel symbols.
                Assert.False(game.IsError);
                Assert.Equal(15, game.ReelSymbols.Count);
                // The server's balance after the spin: the balance less the bet, plus the win (free
                // games credit it at once).
                Assert.Equal(Session.Balance + (GameState.FreeGame.ScatterScore > 0 ? 0 : game.TotalWinScore), Session.TempUserBalance);
            }
            Assert.True(GameState.FreeGame.ScatterScore > 0);
            Assert.True(GameState.FreeGame.WildBonus >= 1);
            // Between the free spins the stake stays the one that won them.
            var stake = game.TotalBet;
            // During free games, changing the bet or lines or pressing max bet leaves TotalBet at
            // the stake that won them.
            SlotTests.Press("BetMessage", 1);
            SlotTests.Press("LinesMessage", 1);
            SlotTests.Press("MaxBetMessage");
            Assert.Equal(stake, game.TotalBet);

            // Waits up to 60 for the slot to be idle after the last free game. At least ten free
            // games must have been counted, and after 100 more runs the slot is still idle with
            // Balance equal to the server's balance.
            Assert.True(Loop.Until(() => Slot.slotState == SlotGameState.Idle && sawLast, 60));
            Assert.True(freeSpins >= 10);
            Player.Run(100);
            Assert.Equal(SlotGameState.Idle, Slot.slotState);
            Assert.Equal(Session.TempUserBalance, Session.Balance);
        }

        [Fact]
        public void ARisenLevelStopsAutoplayForTheNewLevelPopupAndItsCloseResumesIt()
        {
            OpenOnlineSlot("fruit");
            // A bet of 50 x 9 lines: the stand-in's level 2 starts at 100 bet.
            SlotTests.Press("BetMessage", 5);
            // Autoplay starts with the raised bet. The level-up then opens NewLevel, and once the
            // level change is handled the slot is idle with autoplay off at level 2.
            SlotTests.Press("AutoplayMessage");
            Assert.True(Loop.Until(() => PopupManager.IsPopupOpened("NewLevel")));
            Assert.True(Loop.Until(() => Slot.slotState == SlotGameState.Idle && !Session.IsLevelChanged));
            Assert.False(Slot.IsAutoplay);
            Assert.Equal(2, Session.UserData.Level.LevelNumber);
            // The autoplay button's click turns autoplay back on; the AutoplayMessage after it
            // switches autoplay off again before the test ends.
            UnityEngine.Object.FindObjectOfType<SetAutoplayButton>().SendMessage("OnClick");
            Assert.True(Slot.IsAutoplay);
            SlotTests.Press("AutoplayMessage");
        }

        [Fact]
        public void ASpinThatCompletesABonusOpensTheGetBonusPopup()
        {
            OpenOnlineSlot("fruit");
            // The stand-in gives a bonus for each 500 bet: the second spin of 50 x 9 lines.
            SlotTests.Press("BetMessage", 5);
            SlotTests.SpinAndWait();
            Assert.False(PopupManager.IsPopupOpened("GetBonusPopup"));
            SlotTests.SpinAndWait();
            Assert.True(PopupManager.IsPopupOpened("GetBonusPopup"));
            Player.Run(2);
            // While the GetBonusPopup is open the session holds no received bonus yet; the
            // getbonus press is what takes it, after which the popup closes.
            Assert.Null(Session.ReceivedBonus);
            Host.Scenes.Press("getbonus");
            Player.Run(2);
            Assert.False(PopupManager.IsPopupOpened("GetBonusPopup"));
        }

        private class FreeGameCounter : MonoBehaviour
        {
            public System.Action<bool> Counted;

            // A free game's answer says whether it was the last.
            private void SpinCompleteMessage()
            {
                // Only answers that contain a "last" key count as free games, and "last":1 marks
                // the final one. An answer with "last":0 counts one free game that is not the
                // last, and an answer with no "last" key is not counted.
                if (GameState.CurrentGame.LastResponse.Contains("\"last\":"))
                {
                    Counted(GameState.CurrentGame.LastResponse.Contains("\"last\":1"));
                }
            }
        }

        [Fact]
        public void OnlineRiskGamesTakeTheAnswersBalance()
        {
            foreach (var slot in new[] { "fruit", "bookofra" })
            {
                OpenOnlineSlot(slot);
                RiskTests.WinASpin();
                var win = GameState.CurrentGame.TotalWinScore;
                var serverBalance = Session.TempUserBalance;
                RiskTests.Double();
                // Which risk game runs depends on the slot's doubleType, so each slot in the loop
                // takes one branch.
                if (Slot.doubleType == DoubleType.FiveCards)
                {
                    var game = Slot.transform.Find("Risk/FiveCards").GetComponent<FiveCardsRiskController>();
                    // Five cards: the dealer's card is at index 0 and the card compared with it is
                    // read from index 2. A higher card doubles the win, an equal one returns it,
                    // and a lower one loses it. With dealer 7: a 9 gives 2 × win, a 7 gives win, a
                    // 5 gives 0, and IsDoubleWin is true for 9 and 7.
                    var dealer = game.Cards[0].card.IntValue;
                    game.SecondCardTapped();
                    RiskTests.WaitForStep();
                    var picked = game.Cards[2].card.IntValue;
                    Assert.Equal(picked >= dealer, GameState.CurrentGame.IsDoubleWin);
                    Assert.Equal(picked > dealer ? 2 * win : picked == dealer ? win : 0, GameState.CurrentGame.TotalWinScore);
                }
                else
                {
                    Slot.transform.Find("Risk/RedBlack").GetComponent<RedBlackRiskController>().BlackChoice();
                    RiskTests.WaitForStep();
                    // Red or black: choosing black either doubles the win or loses it all.
                    Assert.Equal(GameState.CurrentGame.IsDoubleWin ? 2 * win : 0, GameState.CurrentGame.TotalWinScore);
                }
                // The server balance from before the risk game already included the win, so the
                // win is swapped for the risk result. For example, 1000 with a win of 40 becomes
                // 1040 after a doubled 80, or 960 after a loss.
                Assert.Equal(serverBalance - win + GameState.CurrentGame.TotalWinScore, Session.TempUserBalance);
                Slot.RiskGameEnded();
                // Ending the risk game brings Balance up to the server's balance.
                Assert.Equal(Session.TempUserBalance, Session.Balance);
            }
        }
    }
}
