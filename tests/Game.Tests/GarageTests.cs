using System.Linq;
using Core.Server;
using Newtonsoft.Json.Linq;
using Slots.Scripts.UI.Slots.Garage;
using UnitySlot;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GarageTests
    {
        private static SlotController Slot
        {
            get { return CommonHelper.SlotController; }
        }

        private static GameObject Bonus(string game)
        {
            return Slot.transform.Find("Bonus/" + game).gameObject;
        }

        // The slot from the start, as OnlineSlotTests.OpenOnlineSlot opens it, against a game-server
        // stand-in of the test's own: every test of a run plays as the same device, hence the same
        // user, so that the many spins of one test do not spend the balance another plays with.
        public static void OpenNewerSlot(string slot, [System.Runtime.CompilerServices.CallerMemberName] string test = "")
        {
            Loop.Reset(test + " " + slot);
            Host.Scenes.Register();
            UnityEngine.SceneManagement.SceneManager.LoadScene("SplashScreen");
            Assert.True(Loop.Until(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Gamehall"));
            var loaded = false;
            ServerHelper.LoadUserData(() => loaded = true);
            Assert.True(Loop.Until(() => loaded));
            Loop.OpenSlot(slot);
        }

        // From a spin on one line (the cheapest) until the bonus games are up.
        public static void SpinUntilBonus(int spins = 300)
        {
            SlotTests.Press("LinesMessage", GameState.CurrentGame.Lines == 1 ? 0 : 1);
            for (int spin = 0; spin < spins && Slot.slotState != SlotGameState.Bonus; spin++)
            {
                SlotTests.SpinAndWait();
            }
            Assert.Equal(SlotGameState.Bonus, Slot.slotState);
        }

        // Taps the first spot of the bonus game that takes one, once the game waits for it.
        public static void Pick(string word = "pick 1")
        {
            // Two answers can read the same, so the last one is forgotten first.
            GameState.CurrentGame.LastResponse = null;
            Loop.TakeReceivedBonus();
            Host.Scenes.Press(word);
            Assert.True(Loop.Until(() => GameState.CurrentGame.LastResponse != null));
        }

        // Plays the bonus games that are up to their end, tapping the first spot that takes a tap;
        // a door is the last pick.
        public static void PlayBonus()
        {
            var door = false;
            while (Slot.slotState == SlotGameState.Bonus)
            {
                Loop.Until(() => Host.NewSlots.FirstOpen() > 0 || Slot.slotState != SlotGameState.Bonus, 60);
                if (Slot.slotState != SlotGameState.Bonus)
                {
                    break;
                }
                Pick("pick " + Host.NewSlots.FirstOpen());
                if (door)
                {
                    break;
                }
                door = GameState.BonusGame.StartDoorGame;
            }
            Assert.True(Loop.Until(() => Slot.slotState == SlotGameState.Idle, 30));
        }

        [Fact]
        public void KeysThenBoxesArePickedThroughTheServerAndTheWinIsHandedBack()
        {
            OpenNewerSlot("garage");
            SpinUntilBonus();
            var game = GameState.CurrentGame;
            Assert.Equal(new[] { "selectkey", "selectbox" }, game.CurrentSuperGames.Select(g => g.Keyword));
            var win = game.TotalWinScore;
            Player.Run(2);

            // Keys: a key opens the next lock with its coefficient; an empty box or the fifth lock ends it.
            var keys = Bonus("Keys").GetComponent<BonusGameKeys>();
            for (int lockIndex = 0; Bonus("Keys").activeSelf; lockIndex++)
            {
                Assert.True(Loop.Until(() => keys.transform.Find("LeftBox").GetComponent<Collider>().enabled || !Bonus("Keys").activeSelf));
                if (!Bonus("Keys").activeSelf)
                {
                    break;
                }
                Pick();
                win += GameState.BonusGame.Score;
                Assert.Equal(win, game.TotalWinScore);
                if (GameState.BonusGame.Score > 0)
                {
                    Player.Run(40);
                    Assert.Equal(1, keys.transform.Find("Lock" + lockIndex).GetComponent<Animator>().GetInteger("state"));
                    Assert.Equal(GameState.BonusGame.Coef, keys.transform.Find("Coef" + lockIndex).GetComponent<SpriteNumber>().Value);
                }
            }

            // Boxes, until the stop or the fifth box; then the slot takes the win back.
            Assert.True(Loop.Until(() => Bonus("Boxes").activeSelf, 60));
            for (int box = 1; box <= 5 && Slot.slotState == SlotGameState.Bonus; box++)
            {
                Assert.True(Loop.Until(() => Bonus("Boxes/Box" + box).GetComponent<Collider>().enabled || Slot.slotState != SlotGameState.Bonus, 30));
                if (Slot.slotState != SlotGameState.Bonus)
                {
                    break;
                }
                Pick("pick " + box);
                win += GameState.BonusGame.Score;
                Assert.Equal(win, game.TotalWinScore);
            }
            Assert.True(Loop.Until(() => Slot.slotState == SlotGameState.Idle, 30));
            Assert.Equal(win, CommonHelper.SlotMenuInfoBar.Win);
            Assert.Equal(SessionData.Instance.TempUserBalance, SessionData.Instance.Balance);
        }
    
        // A spin started while the last spin's won line is still shown, that lands two locks, saves
        // one double key.
        [Fact]
        public void ASpinStartedWhileAWinIsShownSavesItsDoubleKeyOnce()
        {
            OpenNewerSlot("garage");
            var game = GameState.CurrentGame;
            for (int spin = 0; spin < 300 && !(game.WinLines.Count > 0 && game.ReelSymbols.Count(s => s == 9) < 2 && Slot.slotState == SlotGameState.Idle); spin++)
            {
                SlotTests.SpinAndWait();
                PlayBonus();
            }
            // The next answer: two locks and no win.
            var answer = JObject.Parse(game.LastResponse);
            answer["data"]["symbols"] = new JArray(9, 1, 2, 3, 4, 5, 6, 7, 9, 1, 2, 3, 4, 5, 6);
            answer["data"]["winLines"] = answer["data"]["winLinesLenght"] = answer["data"]["scores"] = new JArray();
            // The next test's Loop.Reset gives the domain back.
            using (var server = new TestListener((path, body) => answer.ToString()))
            {
                SessionData.Instance.ProductionDomain = server.Url;
                BonusGameKeys.ClearDoubleKeysCounter();
                SlotTests.Press("SpinMessage");
                Assert.True(Loop.Until(() => Slot.slotState == SlotGameState.Idle));
                Assert.Equal(1, BonusGameKeys.GetDoubleKeysCounter());
            }
        }

        // Each spin with two keys saves a double key (an arrow in the info box); with nine of them
        // the keys game offers the super key, which spends them all and surely opens the lock.
        [Fact]
        public void NineDoubleKeysGiveTheSuperKeyThatSurelyOpensALock()
        {
            OpenNewerSlot("garage");
            SlotTests.Press("LinesMessage", 1);
            var infoBox = Slot.transform.Find("Main/InfoBox/TwoLocks");
            for (int spin = 0; spin < 800 && BonusGameKeys.GetDoubleKeysCounter() < BonusGameKeys.DOUBLE_KEYS_FOR_SUPER_KEY; spin++)
            {
                SlotTests.Press("SpinMessage");
                Assert.True(Loop.Until(() => infoBox.gameObject.activeSelf || Slot.slotState != SlotGameState.Spin));
                if (infoBox.gameObject.activeSelf)
                {
                    Assert.Equal(BonusGameKeys.GetDoubleKeysCounter(), infoBox.Cast<Transform>().Count(t => t.name.StartsWith("Arrow") && t.gameObject.activeSelf));
                }
                Assert.True(Loop.Until(() => Slot.slotState != SlotGameState.Spin));
                PlayBonus();
            }
            Assert.Equal(BonusGameKeys.DOUBLE_KEYS_FOR_SUPER_KEY, BonusGameKeys.GetDoubleKeysCounter());

            SpinUntilBonus();
            Assert.True(Loop.Until(() => Bonus("Keys/SuperKey").activeSelf, 30));
            Pick("superkey");
            Assert.True(GameState.BonusGame.Score > 0);
            Assert.Equal(0, BonusGameKeys.GetDoubleKeysCounter());
            Assert.False(Bonus("Keys/SuperKey").activeSelf);
            Assert.False(Bonus("Keys/Box0").activeSelf || Bonus("Keys/Box1").activeSelf);
            PlayBonus();
        }
    }
}
