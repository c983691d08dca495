using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Core.Server;
using UnitySlot;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The classic slots' bonus games, from the spin that wins one to the hand-back to the reels,
    /// against the game-server stand-in.
    /// </summary>
    public class ClassicSlotTests
    {
        private static SlotController Slot
        {
            get { return CommonHelper.SlotController; }
        }

        private static SessionData Session
        {
            get { return SessionData.Instance; }
        }

        // The online slot, with the life bet that the slot's state answer gives, at one line from nine
        // (the online tests play one user's balance, so the spins that look for a bonus stay cheap).
        public static void Open(string slot)
        {
            OnlineSlotTests.OpenOnlineSlot(slot);
            Session.LifeBet = (double)GameServer.ClassicBonuses.LifeBetUsd;
            SlotTests.Press("LinesMessage", 1);
            Assert.Equal(1, GameState.CurrentGame.Lines);
        }

        /// <summary>
        /// Spins until a spin wins a bonus game and its part opens; the keyword of that game.
        /// </summary>
        public static string WinBonus()
        {
            for (int spin = 0; spin < 400 && Slot.slotState != SlotGameState.Bonus; spin++)
            {
                SlotTests.SpinAndWait();
                Assert.False(GameState.CurrentGame.IsError);
            }
            Assert.Equal(SlotGameState.Bonus, Slot.slotState);
            Assert.True(Loop.Until(() => Slot.bonusGame.activeSelf));
            Assert.False(Slot.mainGame.activeSelf);
            return GameState.CurrentGame.CurrentSuperGames[0].Keyword;
        }

        /// <summary>
        /// One answer of a bonus step, as the client took it.
        /// </summary>
        public class Answer
        {
            public double Score;
            public int Coef;
            public int Lives;
            public bool Door;
        }

        private static Answer lastAnswer;

        /// <summary>
        /// Whether the last answer ended the stage (a player waits for the next stage or the end to
        /// show before picking again).
        /// </summary>
        private static bool Waiting
        {
            get { return lastAnswer != null && (lastAnswer.Door || lastAnswer.Lives == 0); }
        }

        /// <summary>
        /// Types the bonus's words, one every 20 frames (the game ignores those it does not take),
        /// until the bonus hands back to the reels; each answer is passed to seen as it arrives.
        /// Checks that the win and the balance took every score.
        /// </summary>
        public static List<Answer> Play(Func<int, string> word, Action<Answer> seen = null, float seconds = 600)
        {
            var game = GameState.CurrentGame;
            var answers = new List<Answer>();
            lastAnswer = null;
            var last = game.LastResponse;
            var spinWin = game.TotalWinScore;
            var balance = Session.TempUserBalance;
            var games = game.CurrentSuperGames.Count;
            Action frame = () =>
            {
                Player.Frame();
                Thread.Sleep(1);
                if (game.CurrentSuperGames.Count != games)
                {
                    // The spin's next bonus opened: its picks begin.
                    games = game.CurrentSuperGames.Count;
                    lastAnswer = null;
                }
                if (game.LastResponse != last)
                {
                    last = game.LastResponse;
                    Assert.False(game.IsError, last);
                    var bonus = GameState.BonusGame;
                    var answer = new Answer { Score = bonus.Score, Coef = bonus.Coef, Lives = bonus.Lives, Door = bonus.StartDoorGame };
                    answers.Add(answer);
                    lastAnswer = answer;
                    if (seen != null)
                    {
                        seen(answer);
                    }
                }
            };
            // Bounded in game time, which the answers' waits do not use up.
            var end = Time.time + seconds;
            for (int i = 0; Slot.slotState == SlotGameState.Bonus && Time.time < end; i++)
            {
                // A touch comes in a frame's updates, after the scripts just shown have started:
                // the word is typed only when the same word still fits one frame later.
                var typed = i % 20 == 10 ? word(i / 20) : null;
                if (typed != null)
                {
                    frame();
                    if (typed == word(i / 20))
                    {
                        Loop.TakeReceivedBonus();
                        Host.Scenes.Press(typed);
                    }
                }
                frame();
            }
            Assert.Equal(SlotGameState.Idle, Slot.slotState);
            Assert.True(Slot.mainGame.activeSelf);
            Assert.False(Slot.bonusGame.activeSelf);
            Assert.NotEmpty(answers);
            var won = 0d;
            answers.ForEach(a => won += a.Score);
            Assert.Equal(spinWin + won, game.TotalWinScore, 6);
            Assert.Equal(balance + won, Session.Balance, 6);
            // The last answer ends the bonus: nothing won and no life or next game left, or the
            // last stage's last win.
            var final = answers[answers.Count - 1];
            Assert.Equal(0, final.Lives);
            Assert.False(final.Door);
            return answers;
        }

        /// <summary>
        /// Wins and plays the slot's bonus until one goes on to its door game (at most twenty bonuses);
        /// the answers of that bonus.
        /// </summary>
        public static List<Answer> PlayToTheDoorGame(Func<int, string> word, Action<Answer> seen = null)
        {
            for (int round = 0; round < 20; round++)
            {
                WinBonus();
                var answers = Play(word, seen);
                if (answers.Exists(a => a.Door))
                {
                    return answers;
                }
            }
            Assert.Fail("No bonus went on to its door game");
            return null;
        }

        // Taps each of the five items once.
        private static void PickEach()
        {
            for (int item = 1; item <= 5; item++)
            {
                Host.Scenes.Press("pick " + item);
            }
        }

        // Waits a while in game time.
        public static void Wait(float seconds)
        {
            var until = Time.time + seconds;
            Loop.Until(() => Time.time >= until);
        }

        [Fact]
        public void PirateBarrelsAndChestsArePlayedFromTheSpinThatWinsThem()
        {
            Open("pirate");
            Host.LineSlots.Sounds(Slot, "main:barrel:start");
            var sounds = Slot.GetComponentInChildren<SoundPlayer>();
            var seen = new HashSet<string>();
            for (int round = 0; round < 16 && seen.Count < 2; round++)
            {
                var keyword = WinBonus();
                var games = GameState.CurrentGame.CurrentSuperGames.Count;
                GameState.CurrentGame.CurrentSuperGames.ForEach(g => seen.Add(g.Keyword));
                var bonus = Slot.bonusGame.transform;
                var barrels = bonus.Find("Barrels").gameObject;
                var chests = bonus.Find("Chests").gameObject;
                Assert.Equal(keyword == "superbarrel", barrels.activeSelf);
                Assert.Equal(keyword == "superchest", chests.activeSelf);
                Assert.Equal(keyword == "superbarrel", sounds.GetClip("main:barrel:start").IsPlaying);
                // The reels' info box announced which bonus was won.
                var info = Slot.mainGame.transform.Find("InfoBox/infoCommon").GetComponent<SpriteRenderer>();
                Assert.Equal(keyword == "superbarrel" ? "barrelBonusInfoSprite" : "chestBonusInfoSprite", info.sprite.name);
                if (keyword == "superchest")
                {
                    // As many chests as the spin showed, at most five.
                    var count = Math.Min(5, GameState.CurrentGame.ReelSymbols.FindAll(s => s == 10).Count);
                    for (int i = 0; i < 5; i++)
                    {
                        Assert.Equal(i < count, chests.transform.Find("Chest" + i).gameObject.activeSelf);
                    }
                }
                var answers = Play(i => Waiting ? null : "pick " + (i % 5 + 1), answer =>
                {
                    if (keyword == "superchest" && answer.Score > 0)
                    {
                        // The opened chest shows the answer's coefficient.
                        Wait(1f);
                        Assert.Contains(answer.Coef.ToString(), AllLabels(chests));
                    }
                });
                // The score animations counted every score into the win bar.
                Assert.Equal(GameState.CurrentGame.TotalWinScore, CommonHelper.SlotMenuInfoBar.Win, 6);
                if (keyword == "superbarrel" && games == 1)
                {
                    // Every throw finds a gem until the first empty barrel ends the game.
                    Assert.Equal(answers.Count - 1, answers.FindAll(a => a.Score > 0).Count);
                }
            }
            Assert.Equal(2, seen.Count);
        }

        [Fact]
        public void SweetLifeBeehivesLeadToTheDoors()
        {
            Open("sweetlife");
            var bonus = Slot.bonusGame.transform;
            var safe = bonus.Find("Safe").gameObject;
            var door = bonus.Find("Door").gameObject;
            var doorPlayed = false;
            var answers = PlayToTheDoorGame(
                i => door.activeSelf ? "door " + (i % 2 + 1) : Waiting ? null : "pick " + (i % 5 + 1),
                answer =>
                {
                    doorPlayed |= door.activeSelf;
                    if (!door.activeSelf && answer.Score > 0)
                    {
                        // The beehive shows the answer's coefficient.
                        Wait(1.5f);
                        Assert.Contains(answer.Coef.ToString(), AllLabels(safe));
                    }
                    if (answer.Door && !door.activeSelf)
                    {
                        // The beehives take no pick while the doors load.
                        Wait(3f);
                        PickEach();
                    }
                });
            // Two lives: each empty beehive takes one, and the bonus goes on while one is left.
            var lives = 2;
            foreach (var answer in answers.TakeWhile(a => !a.Door))
            {
                lives -= answer.Score > 0 ? 0 : 1;
                Assert.Equal(lives, answer.Lives);
                Assert.True(lives > 0);
            }
            // The door game took the last pick, after the beehives' win that opened it.
            Assert.True(doorPlayed);
            Assert.True(answers[answers.Count - 2].Door);
            Assert.True(safe.activeSelf);
            Assert.False(door.activeSelf);
            Assert.Equal(GameState.CurrentGame.TotalWinScore, CommonHelper.SlotMenuInfoBar.Win, 6);
        }

        [Fact]
        public void MonkeyRopesLeadToTheTables()
        {
            Open("monkey");
            var game = Slot.bonusGame.transform.Find("Ropes");
            var ropes = game.Find("RopeStage").gameObject;
            var tables = game.Find("DoorStage").gameObject;
            var tablePlayed = false;
            var answers = PlayToTheDoorGame(i => tables.activeSelf ? "door " + (i % 2 + 1) : Waiting ? null : "pick " + (i % 5 + 1), answer =>
            {
                tablePlayed |= tables.activeSelf;
                if (ropes.activeSelf && answer.Score > 0)
                {
                    // The pulled rope shows the answer's coefficient.
                    Wait(0.5f);
                    Assert.Contains(answer.Coef.ToString(), AllLabels(ropes));
                }
                if (answer.Door && ropes.activeSelf)
                {
                    // The ropes take no pull while the tables come up.
                    Wait(3f);
                    PickEach();
                }
            });
            Assert.True(tablePlayed);
            Assert.True(answers[answers.Count - 2].Door);
            Assert.Equal(GameState.CurrentGame.TotalWinScore, CommonHelper.SlotMenuInfoBar.Win, 6);
        }

        [Fact]
        public void AlcatrazRocksLeadToTheRaftAndTheShovelIsASpareLife()
        {
            Open("alcatraz");
            // A bet that reaches the life bet shows the shovel on the reels and gives the spare life.
            var shovel = Slot.mainGame.transform.Find("Shovel").GetComponent<SpriteRenderer>();
            Player.Frame();
            Assert.False(shovel.enabled);
            SlotTests.Press("BetMessage", 1);
            Assert.True(GameState.CurrentGame.TotalBet >= Session.LifeBet);
            Player.Frame();
            Assert.True(shovel.enabled);
            var raft = Slot.bonusGame.transform.Find("Raft").gameObject;
            var raftPlayed = false;
            var answers = PlayToTheDoorGame(i => raft.activeSelf ? "door " + (i % 2 + 1) : Waiting ? null : "pick " + (i % 5 + 1),
                answer => raftPlayed |= raft.activeSelf);
            Assert.Equal(answers[0].Score > 0 ? 2 : 1, answers[0].Lives);
            // The fourth win on the rocks opened the raft.
            Assert.Equal(4, answers.Take(answers.FindIndex(a => a.Door) + 1).Count(a => a.Score > 0));
            Assert.True(raftPlayed);
            Assert.Equal(GameState.CurrentGame.TotalWinScore, CommonHelper.SlotMenuInfoBar.Win, 6);
        }

        [Fact]
        public void FairyLandRowsLeadToTheEyes()
        {
            Open("fairyland2");
            var bonus = Slot.bonusGame.transform;
            var leaves = bonus.Find("Leaves").gameObject;
            var eyes = bonus.Find("Eyes").gameObject;
            var eyesPlayed = false;
            var answers = PlayToTheDoorGame(i => eyes.activeSelf ? "door " + (i % 2 + 1) : Waiting ? null : "pick " + (i % 5 + 1), answer =>
            {
                eyesPlayed |= eyes.activeSelf;
                if (leaves.activeSelf && answer.Score > 0)
                {
                    // The row's win label shows the answer's coefficient.
                    Wait(0.5f);
                    Assert.Contains(answer.Coef + "xBet", AllLabels(leaves));
                }
            });
            Assert.True(eyesPlayed);
            // The three rows won, then the eyes until a miss or the tenth win.
            Assert.Equal(3, answers.FindIndex(a => a.Door) + 1);
            Assert.True(answers.Count == 13 || answers[answers.Count - 1].Score == 0);
            Assert.Equal(GameState.CurrentGame.TotalWinScore, CommonHelper.SlotMenuInfoBar.Win, 6);
        }

        [Fact]
        public void BigRobberyVaultsLeadToTheLockAndTheDoors()
        {
            Open("bigrobbery");
            var bonus = Slot.bonusGame.transform;
            var safe = bonus.Find("Safe").gameObject;
            var door = bonus.Find("Door").gameObject;
            var door2 = bonus.Find("Door2").gameObject;
            var screens = new[] { "Safe/DetectiveEnd", "Safe/PolicemanEnd", "Safe/KeysNotFoundEnd", "Door/WinEnd", "Door/LoseEnd", "Door2/WinEnd", "Door2/LoseEnd" }
                .Select(path => bonus.Find(path).gameObject).ToArray();
            var stages = new HashSet<string>();
            var answers = PlayToTheDoorGame(i =>
            {
                if (screens.Any(s => s.activeInHierarchy))
                {
                    return "ok";
                }
                if (door.activeSelf || door2.activeSelf)
                {
                    return "door " + (i % 3 + 1);
                }
                return Waiting ? null : "pick " + (i % 5 + 1);
            }, answer => stages.Add(door2.activeSelf ? "door2" : door.activeSelf ? "door" : "safe"));
            Assert.Contains("door", stages);
            // Three vaults' money, the third with the key, opened the lock.
            Assert.Equal(3, answers.Take(answers.FindIndex(a => a.Door) + 1).Count(a => a.Score > 0));
            Assert.Equal(GameState.CurrentGame.TotalWinScore, CommonHelper.SlotMenuInfoBar.Win, 6);
        }

        [Fact]
        public void IslandFiveLevelsLeadToTheLanes()
        {
            Open("island");
            var bonus = Slot.bonusGame.transform;
            var safe = bonus.Find("Safe").gameObject;
            var door = bonus.Find("Door").gameObject;
            var lanesPlayed = false;
            var answers = PlayToTheDoorGame(i => door.activeSelf ? "door " + (i % 2 + 1) : Waiting ? null : "pick " + (i % 5 + 1), answer =>
            {
                lanesPlayed |= door.activeSelf;
                if (door.activeSelf && answer.Score > 0)
                {
                    // The lane shows the answer's coefficient.
                    Wait(1.2f);
                    Assert.Contains(answer.Coef.ToString(), AllLabels(door));
                }
            });
            Assert.True(lanesPlayed);
            Assert.Equal(5, answers.FindIndex(a => a.Door) + 1);
            Assert.Equal(6, answers.Count);
            Assert.Equal(GameState.CurrentGame.TotalWinScore, CommonHelper.SlotMenuInfoBar.Win, 6);
        }

        [Fact]
        public void GnomeWagonsLeadToTheChests()
        {
            Open("gnome");
            var bonus = Slot.bonusGame.transform;
            var mine = bonus.Find("WagonGame/Mine").gameObject;
            var chests = bonus.Find("ChestGame/Chests").gameObject;
            var chestsPlayed = false;
            var answers = PlayToTheDoorGame(i => chests.activeSelf ? "door " + (i % 3 + 1) : Waiting ? null : "pick " + (i % 5 + 1), answer =>
            {
                chestsPlayed |= chests.activeSelf;
                if (mine.activeSelf && answer.Score > 0)
                {
                    // The wagon shows the answer's coefficient once its gem has dropped.
                    Wait(2.5f);
                    Assert.Contains(answer.Coef.ToString(), mine.GetComponentsInChildren<SpriteFont>().Select(f => f.text));
                }
            });
            Assert.True(chestsPlayed);
            Assert.Equal(3, answers.FindIndex(a => a.Door) + 1);
            Assert.Equal(GameState.CurrentGame.TotalWinScore, CommonHelper.SlotMenuInfoBar.Win, 6);
        }

        [Fact]
        public void AFailedStepEndsEachBonusThroughItsErrorHandler()
        {
            foreach (var slot in new[] { "pirate", "sweetlife", "monkey", "alcatraz", "fairyland2", "bigrobbery", "gnome", "island" })
            {
                Open(slot);
                WinBonus();
                Wait(1f);
                var server = GameServerProxy.Target;
                // The server cannot be reached: the step's request fails, in each bonus the spin won.
                GameServerProxy.Target = new Uri("http://127.0.0.1:1");
                while (Slot.slotState == SlotGameState.Bonus)
                {
                    var queued = GameState.CurrentGame.CurrentSuperGames.Count;
                    Wait(1f);
                    Loop.TakeReceivedBonus();
                    Host.Scenes.Press("pick 1");
                    Assert.True(Loop.Until(() => GameState.CurrentGame.CurrentSuperGames.Count < queued), slot);
                }
                GameServerProxy.Target = server;
                Assert.True(GameState.CurrentGame.IsError, slot);
                Assert.True(Slot.mainGame.activeSelf, slot);
                Assert.False(Slot.bonusGame.activeSelf, slot);
                Assert.Equal(Session.TempUserBalance, Session.Balance);
            }
        }

        private class Stage : BonusGameBase
        {
            public bool Over(bool secondStage)
            {
                return BonusIsOver(secondStage);
            }
        }

        [Fact]
        public void ABonusStageIsOverOnlyWithNothingWonNoLivesAndNoDoorGame()
        {
            Loop.Reset();
            var stage = new GameObject("Stage").AddComponent<Stage>();
            var bonus = GameState.BonusGame;
            foreach (var (score, lives, door, over) in new[] { (0d, 0, false, true), (0d, 1, false, false), (0d, 0, true, false), (9d, 0, false, false) })
            {
                bonus.Score = score;
                bonus.Lives = lives;
                bonus.StartDoorGame = door;
                Assert.Equal(over, stage.Over(false));
                // The door game is over on its first empty pick, whatever lives or door say.
                Assert.Equal(score == 0, stage.Over(true));
            }
        }

        private static List<string> AllLabels(GameObject root)
        {
            var texts = new List<string>();
            foreach (var label in root.GetComponentsInChildren<UILabel>(true))
            {
                texts.Add(label.text);
            }
            return texts;
        }
    }
}
