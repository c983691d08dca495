/*
 * Checks four newer slots that share a bonus game of picks followed by a door, and a five-card
 * double game. Each theory opens the slot through GarageTests.OpenNewerSlot. The bonus theory
 * spins until a bonus, picks open places until the door stage and checks the running win after
 * every pick. The double theory spins until a double is won and then checks, for each slot, how it
 * draws its step counter and its cards. BonusObjects turns a slot id into the name of its child
 * under "Bonus".
 */
using System.Linq;
using Core.Server;
using UnitySlot;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Haunter, Keks, Monkey2 and Resident: a bonus game of picks and then a door, and their double game.
    public class PicksThenDoorSlotsTests
    {
        private static SlotController Slot
        {
            get { return CommonHelper.SlotController; }
        }

        /// <summary>
        /// Each entry pairs a slot id with an object name as "id:Name". The lookup matches on the
        /// id followed by a colon and takes the part after it, so "keks" gives "Keks".
        /// </summary>
        private static readonly string[] BonusObjects = { "haunter:Haunter", "keks:Keks", "monkey2:Monkey2", "resident:Resident" };

        // Each pick pays its coefficient times the bet, or misses (a life, if the bet won one,
        // saves the game); after the last pick the second stage's door wins or loses, and the
        // counted-up win is handed back to the slot.
        [Theory]
        [InlineData("haunter")]
        [InlineData("keks")]
        [InlineData("monkey2")]
        [InlineData("resident")]
        public void TheBonusGamePlaysFromTheWinningSpinToTheHandBack(string slot)
        {
            GarageTests.OpenNewerSlot(slot);
            var game = GameState.CurrentGame;
            var stages = Slot.transform.Find("Bonus/" + BonusObjects.First(b => b.StartsWith(slot + ":")).Split(':')[1]);
            var door = false;
            // Plays up to 30 bonus games until one of them reaches the door.
            for (int bonus = 0; bonus < 30 && !door; bonus++)
            {
                GarageTests.SpinUntilBonus();
                Assert.Equal("supergame", game.CurrentSuperGames[0].Keyword);
                Player.Run(2);
                Assert.True(stages.Find("Stage0").gameObject.activeSelf);
                var win = game.TotalWinScore;
                while (Slot.slotState == SlotGameState.Bonus)
                {
                    // Waits up to 60 for an open place to pick, or for the bonus to end, since a
                    // miss with no life can end it before the door.
                    Assert.True(Loop.Until(() => Host.NewSlots.FirstOpen() > 0 || Slot.slotState != SlotGameState.Bonus, 60));
                    if (Slot.slotState != SlotGameState.Bonus)
                    {
                        break;
                    }
                    // Stage1, the doors, is active only once an earlier pick's answer has started
                    // the door game.
                    Assert.Equal(door, stages.Find("Stage1").gameObject.activeSelf);
                    GarageTests.Pick("pick " + Host.NewSlots.FirstOpen());
                    // Each pick's score adds to the running win, which must match TotalWinScore.
                    // The score is always the coefficient times the total bet, so a coefficient of
                    // 3 at a total bet of 90 pays 270.
                    win += GameState.BonusGame.Score;
                    Assert.Equal(win, game.TotalWinScore);
                    Assert.Equal(GameState.BonusGame.Score, GameState.BonusGame.Coef * game.TotalBet);
                    if (door)
                    {
                        // The chosen door leaves no door to tap while it opens.
                        Assert.True(slot == "haunter" || !stages.Find("Stage1").GetComponentsInChildren<Collider>().Any(c => c.enabled));
                        break;
                    }
                    // The flag taken from this pick's answer decides whether the next pick is a
                    // door. The loop stops after the door pick.
                    door = GameState.BonusGame.StartDoorGame;
                }
                Assert.True(Loop.Until(() => Slot.slotState == SlotGameState.Idle, 60));
                // Back at idle, the info bar shows the win counted up across the picks, and the
                // balances agree.
                Assert.Equal(win, CommonHelper.SlotMenuInfoBar.Win);
                Assert.Equal(SessionData.Instance.TempUserBalance, SessionData.Instance.Balance);
            }
            Assert.True(door);
        }

        // The step counter and the cards as each slot draws them, through a step of the double game.
        [Theory]
        [InlineData("haunter")]
        [InlineData("keks")]
        [InlineData("monkey2")]
        [InlineData("resident")]
        public void TheDoubleGameShowsEachStepWithTheSlotsCounterAndCards(string slot)
        {
            GarageTests.OpenNewerSlot(slot);
            // Keeps spinning, up to 200 rounds, until a double is won. Bonus games are played out
            // and spins with no win are skipped.
            for (int round = 0; round < 200; round++)
            {
                // A lost double loses the win, so a player's balance may be spent before a double is
                // won: then a new player goes on.
                if (SessionData.Instance.Balance < GameState.CurrentGame.TotalBet)
                {
                    GarageTests.OpenNewerSlot(slot);
                }
                // Looked up afresh each round, after any reopening of the slot above.
                var game = Slot.transform.Find("Risk/FiveCards").GetComponent<FiveCardsRiskController>();
                SlotTests.SpinAndWait();
                if (Slot.slotState == SlotGameState.Bonus)
                {
                    GarageTests.PlayBonus();
                    continue;
                }
                if (GameState.CurrentGame.TotalWinScore == 0)
                {
                    continue;
                }
                RiskTests.Double();
                ShowsStep(slot, 1);
                // Step 1 shows the dealer's card. Tapping the first card and waiting for the risk
                // game shows the player's card, DoubleCards[1].
                ShowsCard(slot, game.Cards[0], GameState.CurrentGame.DealerDoubleCard);
                game.FirstCardTapped();
                Assert.True(Loop.Until(() => Slot.IsRiskWaiting));
                Player.Run(20);
                ShowsCard(slot, game.Cards[1], GameState.CurrentGame.DoubleCards[1]);
                RiskTests.WaitForStep();
                // A won double that does not go forward shows step 2 with a new dealer card, and
                // the test ends. Any other outcome ends the risk game and spins again.
                if (GameState.CurrentGame.IsDoubleWin && !GameState.CurrentGame.IsDoubleForward)
                {
                    ShowsStep(slot, 2);
                    ShowsCard(slot, game.Cards[0], GameState.CurrentGame.DealerDoubleCard);
                    Slot.RiskGameEnded();
                    return;
                }
                Slot.RiskGameEnded();
            }
            Assert.Fail("No double won in 200 spins");
        }

        private static void ShowsStep(string slot, int step)
        {
            var counter = Slot.transform.Find("Risk/Step");
            Player.Run(2);
            switch (slot)
            {
                case "haunter":
                    // Haunter and Resident light exactly one child of the counter, named with the
                    // step less one, so step 2 shows "Number1" or "Value1". Keks shows the step
                    // itself as a sprite number.
                    Assert.Equal("Number" + (step - 1), counter.Cast<Transform>().Single(t => t.gameObject.activeSelf).name);
                    break;
                case "keks":
                    Assert.Equal(step, counter.Find("Number").GetComponent<SpriteNumber>().Value);
                    break;
                case "resident":
                    Assert.Equal("Value" + (step - 1), counter.Cast<Transform>().Single(t => t.gameObject.activeSelf).name);
                    break;
                default:
                    // The info box offers twice the win.
                    Assert.Equal(GameState.CurrentGame.TotalWinScore * 2, Slot.transform.Find("Risk/InfoBox/DoubleTo/Value").GetComponent<SpriteNumber>().Value);
                    break;
            }
        }

        private static void ShowsCard(string slot, AbstractCardController view, int index)
        {
            // Checks that the card is face up and that its suit, value and joker flag match the
            // ones CardDescriptor gets from the index.
            var card = CardDescriptor.FromIndex(index);
            Assert.True(view.openCard);
            Assert.Equal((card.Suit, card.Value, card.IsJoker), (view.card.Suit, view.card.Value, view.card.IsJoker));
            // Null when the view has no CardController; only the Haunter and Resident branches
            // read it.
            var parts = view.GetComponent<CardController>()?.CardParts;
            if (slot == "haunter")
            {
                // Haunter builds three sprites: top and bottom by suit number, and a centre named
                // by the suit's colour and the value less 2. Suit 1 with value 5 gives "top1",
                // "yellow3", "bottom1".
                var centre = new[] { "red", "yellow", "green", "blue" }[(int)card.Suit] + ((int)card.Value - 2);
                Assert.Equal(new[] { "top" + (int)card.Suit, centre, "bottom" + (int)card.Suit }, parts.Select(p => p.sprite.name));
            }
            else if (slot == "resident" && !card.IsJoker)
            {
                Assert.Equal(new[] { "value" + ((int)card.Value - 2), "suit" + (int)card.Suit }, parts.Take(2).Select(p => p.sprite.name));
                // Resident numbers value sprites from value − 2. Its corner sprite is 3 × suit +
                // value − 10 for values above 10 except the ace, and 0 otherwise, so suit 2 with
                // value 12 gives "corner8".
                var corner = (int)card.Value > 10 && card.Value != CardValue.Ace ? 3 * (int)card.Suit + (int)card.Value - 10 : 0;
                Assert.Equal("corner" + corner, view.transform.Find("Corner").GetComponent<SpriteRenderer>().sprite.name);
            }
        }
    }
}
