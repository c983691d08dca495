/*
 * Drives the hall scenes from start to finish with xUnit facts. Each test resets the loop, either
 * in real mode or offline, and registers the host's scenes. It then loads a scene and runs frames
 * through Loop.Until, Player.Run or Player.Frame before it checks the UI and the session
 * singleton. The static helpers read the active scene, the tagged slot list and the session's slot
 * settings, so they only make sense once a scene has loaded. Some tests change shared slot
 * settings such as ComingSoon and Version, and put them back in finally blocks. Some download
 * tests send Console output to a StringWriter so they can read the progress lines back.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Core.Server;
using UnitySlot;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class HallTests
    {
        private static SessionData Session
        {
            get { return SessionData.Instance; }
        }

        private static string Scene
        {
            get { return SceneManager.GetActiveScene().name; }
        }

        private static SlotsList List
        {
            get
            {
                // Null whenever no object carries the SlotsList tag, as in the splash or demo
                // scenes; Start's wait condition tests this before touching the list's slots.
                var go = GameObject.FindGameObjectWithTag("SlotsList");
                return go == null ? null : go.GetComponent<SlotsList>();
            }
        }

        // The start, run until the hall its mode leads to is up with its slots.
        private static void Start(string hall)
        {
            // Registration comes before the LoadScene call, as at every start in these tests.
            Host.Scenes.Register();
            SceneManager.LoadScene("SplashScreen");
            // Waits until all three conditions hold, giving up after 60. The scene name must
            // match, the SystemPreloader popup must be closed, and, only when the hall is
            // "Gamehall", the list and its slots must exist. For any other hall the `hall !=
            // "Gamehall"` clause makes the last part true, so Start("SlotmenuDemo") only waits on
            // the scene name and the preloader.
            Assert.True(Loop.Until(() => Scene == hall && !PopupManager.IsPopupOpened("SystemPreloader") && (hall != "Gamehall" || (List != null && List.slots != null)), 60));
            // Ten more player runs pass after the wait, so the checks that follow see the hall
            // after it has opened rather than at the first passing frame.
            Player.Run(10);
        }

        private static SlotsList OpenRealHall()
        {
            Loop.Reset("real");
            Start("Gamehall");
            return List;
        }

        private static SlotItemActions Item(string id)
        {
            // Matches an item by its GameObject name, which the hall gives from the slot id. First
            // throws if no item has that name, so an unknown id fails the test at once.
            return List.slots.First(s => s.name == id).GetComponent<SlotItemActions>();
        }

        // A tap on the slot's item centres it.
        private static SlotItemActions Choose(string id)
        {
            // The click centres the item. After three runs the item is looked up again by its id
            // rather than reusing the reference from before the click.
            Item(id).GetComponent<SlotItemCenterOnClick>().OnClick();
            Player.Run(3);
            return Item(id);
        }

        private static string Bundle(string id)
        {
            // The bundle file for a slot id sits in the phone documents folder, so "pirate" gives
            // `<documents>/pirate.bundle`. Deleting that file is how the tests make a slot count
            // as not downloaded.
            return Path.Combine(PhoneUtils.GetPhoneDocumentsPath(), id + ".bundle");
        }

        private static SlotInfo Setting(string id)
        {
            // Returns the entry in the session's slot settings whose Id matches. Tests change it
            // in place and restore it afterwards, and First throws for an unknown id.
            return Session.SlotVariables.Slots.First(s => s.Id == id);
        }

        [Fact]
        public void TheRealHallListsTheSettingsSlotsShowsComingSoonOnesAndItsArrowsMoveTheList()
        {
            // The bundle is removed and ComingSoon is set before the hall opens. The flag is
            // cleared in finally as soon as the hall is open, even if opening fails; the pirate
            // item still shows coming soon afterwards, as the last assertions check.
            File.Delete(Bundle("pirate"));
            Setting("pirate").ComingSoon = true;
            try
            {
                OpenRealHall();
            }
            finally
            {
                Setting("pirate").ComingSoon = false;
            }
            var position = GameObject.Find("SlotPosition").GetComponent<UILabel>();
            // Both sides are sorted, so only the set of names is compared, not the order in which
            // the list lays out its items.
            Assert.Equal(Session.SlotVariables.Slots.Select(s => s.Id).OrderBy(id => id), List.slots.Select(s => s.name).OrderBy(id => id));
            // The label is one-based over 24: position 0 reads "1/24".
            Assert.Equal("1/24", position.text);

            Host.Scenes.Press("next");
            Host.Scenes.Press("next");
            // Two presses of next from 0 reach position 2, shown as "3/24". One press of prev then
            // goes back to 1, shown as "2/24".
            Assert.Equal(2, List.GetCurrentPosition());
            Assert.Equal("3/24", position.text);
            Host.Scenes.Press("prev");
            Assert.Equal("2/24", position.text);

            var soon = Choose("pirate");
            // A coming-soon slot shows only its Soon marker, with neither the download nor the
            // play button.
            Assert.True(soon.Soon.activeSelf);
            Assert.False(soon.DownloadButton.activeSelf);
            Assert.False(soon.PlayButton.activeSelf);
        }

        [Fact]
        public void TheListDoesNotWrapItsArrowsAreOffAtEitherEnd()
        {
            var list = OpenRealHall();
            // At position 0, prev leaves the position at 0 and the left arrow's collider is
            // disabled.
            Host.Scenes.Press("prev");
            Assert.Equal(0, list.GetCurrentPosition());
            Assert.False(GameObject.Find("LeftControl").GetComponent<BoxCollider>().enabled);

            // A click centres the last item, and next then keeps it there. The list does not wrap
            // to 0: the right button is disabled while the left one works again.
            var last = list.slots.Count - 1;
            list.slots[last].GetComponent<SlotItemCenterOnClick>().OnClick();
            Host.Scenes.Press("next");
            Assert.Equal(last, list.GetCurrentPosition());
            Assert.False(GameObject.Find("RightControl").GetComponent<UIButton>().isEnabled);
            Assert.True(GameObject.Find("LeftControl").GetComponent<BoxCollider>().enabled);
        }

        [Fact]
        public void APlaceSavedFromALongerListOpensTheHallAtItsFirstSlot()
        {
            Loop.Reset("real");
            // A saved index of 30 lies past the last of the 24 positions the label counts, so the
            // hall falls back to position 0 ("1/24").
            GamePrefs.Add("selectedSlotIndex", 30);
            Start("Gamehall");
            Assert.Equal(0, List.GetCurrentPosition());
            Assert.Equal("1/24", GameObject.Find("SlotPosition").GetComponent<UILabel>().text);
        }

        [Fact]
        public void ChoosingASlotNotDownloadedDownloadsItWithItsProgressAndThenOffersPlay()
        {
            File.Delete(Bundle("pirate"));
            OpenRealHall();
            var item = Choose("pirate");
            // A slot with no bundle offers Download only, and its icon is tinted DisabledSlotGray.
            Assert.True(item.DownloadButton.activeSelf);
            Assert.False(item.PlayButton.activeSelf);
            Assert.Equal(Constants.DisabledSlotGray, item.Icon.color);

            Host.Scenes.Press("download");
            // Download only opens the DownloadSlot confirmation; pressing yes in it is what starts
            // the transfer.
            Assert.True(PopupManager.IsPopupOpened("DownloadSlot"));
            var log = new StringWriter();
            var console = Console.Out;
            // Output is redirected so the "Downloading progress" lines the download writes can be
            // parsed afterwards. It is restored in finally, so a failed assertion does not leave
            // later tests writing into this log.
            Console.SetOut(log);
            try
            {
                Host.Scenes.Press("yes");
                Assert.True(item.ProgressBar.activeSelf);
                Assert.True(Loop.Until(() => !item.ProgressBar.activeSelf));
            }
            finally
            {
                Console.SetOut(console);
            }
            // Reads each percentage with the invariant culture, so a line such as "Downloading
            // progress: 37.5%" parses as 37.5 whatever the machine's locale.
            var steps = Regex.Matches(log.ToString(), @"Downloading progress: ([\d.]+)%").Select(m => double.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture)).ToList();
            // At least two values strictly between 0 and 100 must appear, so the progress moves in
            // steps rather than going straight to the end, and the last line must report 100.
            Assert.True(steps.Count(p => p > 0 && p < 100) >= 2);
            Assert.Equal(100, steps.Last());

            Assert.False(PopupManager.IsPopupOpened("DownloadSlot"));
            // 1 << 20 is 1,048,576 bytes, the size of the bundle written by the download.
            Assert.Equal(1 << 20, new FileInfo(Bundle("pirate")).Length);
            Assert.True(Session.IsSlotDownloaded("pirate"));
            Assert.True(Session.GetInfo("pirate").IsFinishDownload);
            Assert.True(item.PlayButton.activeSelf);
            Assert.Equal(Constants.White, item.Icon.color);
        }

        [Fact]
        public void AFailedDownloadShowsTheLostConnectionPopupAndLeavesTheSlotToDownload()
        {
            File.Delete(Bundle("pirate"));
            OpenRealHall();
            var item = Choose("pirate");
            Host.Scenes.Press("download");
            // The game server target is cleared after the confirmation popup opens but before yes,
            // so the download itself is what fails.
            GameServerProxy.Target = null;
            Host.Scenes.Press("yes");

            Assert.True(Loop.Until(() => PopupManager.IsPopupOpened("LostConnection")));
            Assert.Equal(Constants.ErrorDownloadingSlots, PhoneUtils.LastToast);
            // After the failure the progress bar is hidden and the slot is still not downloaded,
            // so the item goes back to offering Download.
            Assert.False(item.ProgressBar.activeSelf);
            Assert.False(Session.IsSlotDownloaded("pirate"));
            Assert.True(item.DownloadButton.activeSelf);
        }

        [Fact]
        public void ADownloadedSlotWhoseVersionChangedOffersAnUpdateThatBringsItToTheNewVersion()
        {
            OpenRealHall();
            // After a first opening, the bundle is overwritten with six bytes and the setting's
            // version is raised to 2. The player is then reset and the hall started again, so the
            // pirate slot is downloaded but at an older version.
            File.WriteAllText(Bundle("pirate"), "pirate");
            Setting("pirate").Version = 2;
            try
            {
                Player.Reset();
                Start("Gamehall");
                var item = Choose("pirate");
                // A downloaded slot whose version changed offers Update, not Download or Play.
                Assert.True(item.UpdateButton.activeSelf);
                Assert.False(item.DownloadButton.activeSelf);
                Assert.False(item.PlayButton.activeSelf);

                // The update goes through the same download button and confirmation as a first
                // download.
                Host.Scenes.Press("download");
                Host.Scenes.Press("yes");
                Assert.True(Loop.Until(() => item.PlayButton.activeSelf));
                Assert.False(item.UpdateButton.activeSelf);
                Assert.Equal(2, Session.GetInfo("pirate").Version);
                // The update replaces the six-byte file with the full 1 << 20-byte bundle.
                Assert.Equal(1 << 20, new FileInfo(Bundle("pirate")).Length);
            }
            finally
            {
                var pirate = Setting("pirate");
                // Version, NewVersion and UpdateSlot are all put back to their usual values, so
                // later tests see pirate at version 1 with no update pending.
                pirate.Version = pirate.NewVersion = 1;
                pirate.UpdateSlot = false;
            }
        }

        [Fact]
        public void PlayingADownloadedSlotSetsTheModeLoadsItsStateThenOpensTheSlot()
        {
            OpenRealHall();
            Choose("fruit");
            Host.Scenes.Press("play");

            Assert.True(Loop.Until(() => Scene == "Slotmenu"));
            // Pressing play saves the chosen slot id in the prefs and leaves the session in real
            // mode (IsFun false).
            Assert.Equal("fruit", GamePrefs.GetString("selectedSlot"));
            Assert.False(Session.IsFun);
            // The state's bets for the first level, in dollars: max 10, an extra life from 5.
            Assert.Equal(10, Session.MaxBet);
            Assert.Equal(5, Session.LifeBet);
        }

        [Fact]
        public void TheDemoButtonSwitchesTheAccountToPlayMoneyBeforeOpeningTheSlot()
        {
            OpenRealHall();
            Choose("fruit");
            Host.Scenes.Press("demo");

            Assert.True(Loop.Until(() => Scene == "Slotmenu"));
            Assert.True(Session.IsFun);
            var loaded = false;
            // Waits for a fresh user-info reply so the check below reads the account mode as the
            // server now reports it, not only the local IsFun flag.
            ServerHelper.GetUserInfo(() => loaded = true);
            Assert.True(Loop.Until(() => loaded));
            Assert.Equal("fun", Session.UserData.Account.Mode);
        }

        [Fact]
        public void PlayingWhileTheServerIsGoneShowsTheServerErrorAndStaysInTheHall()
        {
            OpenRealHall();
            Choose("fruit");
            // With the server target cleared before play, the SystemPreloader popup opens at once.
            // Once it closes, and 20 runs later, the scene is still Gamehall and the last toast is
            // ServerError.
            GameServerProxy.Target = null;
            Host.Scenes.Press("play");
            Assert.True(PopupManager.IsPopupOpened("SystemPreloader"));

            Assert.True(Loop.Until(() => !PopupManager.IsPopupOpened("SystemPreloader")));
            Player.Run(20);
            Assert.Equal("Gamehall", Scene);
            Assert.Equal(Constants.ServerError, PhoneUtils.LastToast);
        }

        [Fact]
        public void TheDemoHallListsTheSlotsARealStartSavedAndDownloadsOneBeforePlayingIt()
        {
            File.Delete(Bundle("pirate"));
            // A real start first fills the session's slot settings. The player is then reset, a
            // demo game server is started, and the program starts at SlotmenuDemo; the hall button
            // from there leads to GamehallDemo.
            OpenRealHall();
            Player.Reset();
            GameServerProxy.Target = GameServerProxy.Start("demo");
            Start("SlotmenuDemo");
            Host.Scenes.Press("hall");
            Assert.True(Loop.Until(() => Scene == "GamehallDemo"));
            Player.Run(2);

            var items = UnityEngine.Object.FindObjectsOfType<SlotItemActionsDemo>();
            // The demo hall makes one item per slot setting. Each icon is white when its bundle is
            // downloaded and grey when not, and pirate is grey because its bundle was deleted.
            Assert.Equal(Session.SlotVariables.Slots.Count, items.Length);
            Assert.All(items, i => Assert.Equal(Session.IsSlotDownloaded(i.SlotId) ? Color.white : Color.grey, i.Icon.color));

            var pirate = items.First(i => i.SlotId == "pirate");
            Assert.Equal(Color.grey, pirate.Icon.color);
            // Playing a slot that is not downloaded asks with DownloadSlotDemo first. After yes,
            // the wait lasts until the bundle is present and the progress bar hidden, and a second
            // play then opens SlotmenuDemo with pirate saved as the selected slot.
            Host.Scenes.Press("play pirate");
            Assert.True(PopupManager.IsPopupOpened("DownloadSlotDemo"));
            Host.Scenes.Press("yes");
            Assert.True(Loop.Until(() => Session.IsSlotDownloaded("pirate") && !pirate.ProgressBar.activeSelf));
            Assert.Equal(Color.white, pirate.Icon.color);

            Host.Scenes.Press("play pirate");
            Assert.True(Loop.Until(() => Scene == "SlotmenuDemo"));
            Assert.Equal("pirate", GamePrefs.GetString("selectedSlot"));
        }

        [Fact]
        public void TheFreeCoinsTimerCountsDownAndAtItsEndTheBonusAddsCoinsAndSetsTheNextTime()
        {
            Loop.Reset();
            Session.IsOfflineMode = true;
            Session.IsRealMode = false;
            // Puts the next free-coins bonus three seconds ahead of now in an offline demo
            // session.
            Session.NextDemoCumulativeBonusTime = DateUtil.currentTimeSeconds() + 3;
            Host.Scenes.Register();
            SceneManager.LoadScene("GamehallDemo");
            Player.Run(2);
            var hall = GameObject.Find("UI Root (2D)").GetComponent<GameHallControllerDemo>();

            // About a second or two of the three has passed by now, so the label reads 00:00:01 or
            // 00:00:02. Until the timer ends the bonus button is hidden and GetBonus leaves the
            // balance unchanged.
            Assert.Matches("^00:00:0[12]$", hall.TimerLabel.text);
            Assert.False(hall.BonusButton.activeSelf);
            var balance = Session.Balance;
            hall.GetBonus();
            Assert.Equal(balance, Session.Balance);

            // Once the countdown ends, the button appears and the label is empty. Pressing bonus
            // adds 100 coins and moves the next time 7200 seconds (two hours) ahead; the range of
            // 7199 to 7200 allows for a second ticking over between the two clock reads.
            Assert.True(Player.RunUntil(() => hall.BonusButton.activeSelf, 100));
            Assert.Equal(string.Empty, hall.TimerLabel.text);
            Host.Scenes.Press("bonus");
            Assert.Equal(balance + 100, Session.Balance);
            Assert.InRange(Session.NextDemoCumulativeBonusTime - DateUtil.currentTimeSeconds(), 7199, 7200);
            // The countdown runs again: no more coins until it ends.
            Player.Frame();
            Assert.False(hall.BonusButton.activeSelf);
            hall.GetBonus();
            Assert.Equal(balance + 100, Session.Balance);
            // Taking the bonus also schedules a notification named demoCoinsBonus.
            Assert.Contains(NotificationCenter.Instance.Scheduled, n => n.sysName == "demoCoinsBonus");
        }

        [Fact]
        public void TheBackKeyAsksToQuitAndTheQuitButtonEndsTheProgram()
        {
            Loop.Reset();
            Session.IsOfflineMode = true;
            Session.IsRealMode = false;
            Host.Scenes.Register();
            SceneManager.LoadScene("GamehallDemo");
            Player.Run(2);
            // Escape is pressed and one frame runs, which opens the LogoutDemo popup. Its Quit
            // object's OnClick then asks the player to quit.
            Input.Press(KeyCode.Escape);
            Player.Frame();
            Assert.True(PopupManager.IsPopupOpened("LogoutDemo"));
            GameObject.Find("Quit").SendMessage("OnClick");
            Assert.True(Player.QuitRequested);
        }

        [Fact]
        public void ARisenDemoLevelOpensTheNewLevelPopupAfterTheSpin()
        {
            // Each spin's bet (20 x 9 lines) adds its points; level 2 starts at 500, which the third
            // spin passes. It wins, so its win waits for the risk game: the popup comes all the same.
            SlotTests.OpenOfflineSlot(5000);
            // The next three offline spins draw their answers from the stored entries 2, 2 and 0,
            // in that order.
            SlotTests.OfflineAnswers(2, 2, 0);
            SlotTests.Press("BetMessage", 4);
            for (int spin = 0; spin < 3; spin++)
            {
                // Checked before each spin, so the popup can only have opened after the third one.
                Assert.False(PopupManager.IsPopupOpened("NewLevelDemo"));
                SlotTests.SpinAndWait();
            }
            Assert.True(GameState.CurrentGame.TotalWinScore > 0);
            Assert.True(PopupManager.IsPopupOpened("NewLevelDemo"));
            Assert.Equal(2, Session.CurrentLevel);
        }

        [Fact]
        public void AWinLeftInTheDemoSlotIsInTheHallsBalance()
        {
            SlotTests.OpenOfflineSlot();
            for (int spin = 0; spin < 50 && GameState.CurrentGame.TotalWinScore == 0; spin++)
            {
                SlotTests.SpinAndWait();
            }
            // After a win, TempUserBalance already holds it while Balance does not. Going back to
            // the hall makes Balance equal to the balance that includes the win.
            var withWin = Session.TempUserBalance;
            Assert.True(withWin > Session.Balance);
            Host.Scenes.Press("hall");
            Assert.True(Loop.Until(() => Scene == "GamehallDemo"));
            Assert.Equal(withWin, Session.Balance);
        }
    }
}
