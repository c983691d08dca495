/*
 * Tests the start sequence from the splash scene to either the offline demo slot menu or the
 * server-backed hall, plus the slot menu loader and BaseController's skin and error handling.
 * Every test first calls Loop.Reset, which clears prefs, popups and the device id; with a mode
 * string it also starts the in-process game server and routes the game's hosts to it, and with
 * none there is no server. Start then drives the splash scene frame by frame until it leaves.
 * SessionData is a shared singleton, so each test relies on that reset rather than on test order.
 */
using System;
using System.IO;
using Core.Server;
using Core.Server.Response;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        private static SessionData Session
        {
            get { return SessionData.Instance; }
        }

        private static string Scene
        {
            get { return SceneManager.GetActiveScene().name; }
        }

        // The splash scene as the host builds it, run until the code leaves it.
        private static LoadingProgressBar Start()
        {
            Host.Scenes.Register();
            SceneManager.LoadScene("SplashScreen");
            // One frame runs so the splash scene's objects exist before the progress bar is looked
            // up.
            Player.Frame();
            var bar = GameObject.Find("iOS/Progress Bar").GetComponent<LoadingProgressBar>();
            // Loop.Until returns false once the 60 seconds run out, so a start stuck on the splash
            // fails the test instead of hanging it.
            Assert.True(Loop.Until(() => Scene != "SplashScreen", 60));
            return bar;
        }

        [Fact]
        public void WithoutServerTheStartGoesToTheOfflineDemoSlot()
        {
            // No mode leaves the proxy target null, so the game finds no server.
            Loop.Reset();
            var bar = Start();

            Assert.Equal("SlotmenuDemo", Scene);
            Assert.True(Session.IsOfflineMode);
            Assert.False(Session.IsRealMode);
            Assert.Equal("English", Localization.language);
            Assert.True(bar.SceneLoadProgress >= 1f);
            Assert.Equal("100%", bar.ProgressLabel.text);
            Assert.Equal(Session.SlotVariables.OfflineSlotId, GamePrefs.GetString("selectedSlot"));
            // The demo hall's list: the settings' slots.
            Assert.Equal(Session.SlotVariables.Slots.Count, Session.SlotList.Count);
        }

        [Fact]
        public void WithTheServerTheStartRegistersAndASecondStartLogsInWithTheSavedFastKey()
        {
            // The "real" mode server is started once and reused by later tests that ask for the
            // same mode.
            Loop.Reset("real");
            Start();

            Assert.Equal("Gamehall", Scene);
            Assert.True(Session.IsRealMode);
            Assert.True(Session.IsLoggedIn);
            Assert.Equal(Session.SlotVariables.Slots.Count, Session.SlotList.Count);
            Assert.Equal(1048576, Session.SlotList[0].SlotSize);
            var login = GamePrefs.GetString("credentialUdid");
            var key = GamePrefs.GetString("credential");
            Assert.StartsWith("player", login);
            Assert.NotEmpty(GamePrefs.GetString("credentialPassword"));

            // Only the player is reset, not the prefs, so the saved login and key survive as they
            // would across a relaunch, and the second start must use them.
            Player.Reset();
            var log = new StringWriter();
            var console = Console.Out;
            // Console output is captured to see which login request was logged; the finally block
            // restores the console even if the start fails.
            Console.SetOut(log);
            try
            {
                Start();
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Equal("Gamehall", Scene);
            Assert.Contains("[FastLoginRequest] Message: [{\"ttl\":0,\"state\":200", log.ToString());
            Assert.DoesNotContain("[LoginRequest]", log.ToString());
            Assert.Equal(login, GamePrefs.GetString("credentialUdid"));
            // A successful fast login replaces the stored key, so it must differ from the first
            // start's key.
            Assert.NotEqual(key, GamePrefs.GetString("credential"));
        }

        [Fact]
        public void TheDemoSettingsTextSendsTheStartToTheDemoPath()
        {
            Loop.Reset("demo");
            Start();

            Assert.Equal("SlotmenuDemo", Scene);
            Assert.False(Session.IsRealMode);
            Assert.False(Session.IsLoggedIn && GamePrefs.GetString("credential").Length > 0);
        }

        [Fact]
        public void AFutureSecurityKeyKeepsTheStartOfflineEvenWithTheServerUp()
        {
            Loop.Reset("real");
            // The key is Base64 of a far-future date text; the finally block clears it because
            // SlotVariables is shared and would otherwise keep later tests offline.
            Session.SlotVariables.SecurityKey = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("2999-01-01"));
            try
            {
                Start();
            }
            finally
            {
                Session.SlotVariables.SecurityKey = string.Empty;
            }
            Assert.Equal("SlotmenuDemo", Scene);
            Assert.True(Session.IsOfflineMode);
            Assert.Equal(string.Empty, GamePrefs.GetString("credential"));
        }

        [Fact]
        public void SceneLoaderFillsItsBarAndActivatesTheNextScene()
        {
            Loop.Reset();
            Host.Scenes.Register();
            // The loader scene reads NextScene to know which scene to activate once its bar is
            // full.
            Session.NextScene = "GamehallDemo";
            SceneManager.LoadScene("SlotMenuLoader");
            Player.Frame();
            var bar = GameObject.Find("iOS/Progress Bar").GetComponent<LoadingProgressBar>();
            // Only the iOS bar is present in this scene; no object named "android" is found.
            Assert.Null(GameObject.Find("android"));

            Assert.True(Loop.Until(() => Scene == "GamehallDemo"));
            Assert.Equal(1f, bar.SceneLoadProgress);
        }

        /// <summary>
        /// Exposes BaseController's protected members to the tests, and InitRan records whether
        /// Init was called.
        /// </summary>
        private class Controller : BaseController
        {
            public bool InitRan;

            public override void Init()
            {
                InitRan = true;
            }

            public void Parse(ErrorData error, Action callback, params string[] codes)
            {
                ParseError(error, callback, codes);
            }

            public void Skin(Action listener)
            {
                GetSkin(listener);
            }
        }

        [Fact]
        public void AFailedSkinRequestStillHandsTheStartOn()
        {
            Loop.Reset();
            Session.IsOfflineMode = false;
            Session.IsRealMode = true;
            // A 500 answer stands in for a failing skin request; the listener returns it for every
            // path.
            var answer = "{\"ttl\":0,\"state\":500,\"error\":{\"common\":{\"sysname\":\"server_error\",\"message\":\"Try later\"}}}";
            using (var server = new TestListener((path, body) => answer))
            {
                // The domain points straight at the listener; the next Loop.Reset puts the saved
                // domain back.
                Session.ProductionDomain = server.Url;
                var goneOn = false;
                new GameObject("Controller").AddComponent<Controller>().Skin(() => goneOn = true);
                Assert.True(Loop.Until(() => goneOn));
                Assert.Equal("/user/v2/skin.json", server.LastPath);
            }
        }

        /// <summary>
        /// Builds a 403 error with one validation entry per sysname; each message is "about " plus
        /// the name, so the dialog text shows which entry was chosen.
        /// </summary>
        private static ErrorData Error(params string[] sysnames)
        {
            var error = new ErrorData(403) { ValidationErrDesc = new System.Collections.Generic.Dictionary<string, ErrorDescription>() };
            foreach (var name in sysnames)
            {
                error.ValidationErrDesc[name] = new ErrorDescription { SysName = name, Message = "about " + name };
            }
            return error;
        }

        [Fact]
        public void ParseErrorChecksAccessDeniedThenBannedThenTheCallersCodesThenShowsTheGenericPopup()
        {
            Loop.Reset();
            Session.IsOfflineMode = false;
            Session.IsRealMode = true;
            // A PopupManager must exist for the generic popup in the last case to open.
            new GameObject("Manager").AddComponent<PopupManager>();
            var controller = new GameObject("Controller").AddComponent<Controller>();
            var called = 0;

            // With all three codes present, access_denied wins, and pressing OK runs Init again.
            controller.Parse(Error("mine", "banned", "access_denied"), () => called++, "mine");
            Assert.Equal(Constants.TitleError, NativeDialogs.Instance.Title);
            Assert.Equal("about access_denied", NativeDialogs.Instance.Message);
            NativeDialogs.Instance.Press(Constants.DialogOkayButton);
            Assert.True(controller.InitRan);

            // Without access_denied, banned comes next; closing its dialog requests quit, and the
            // callback is still not called.
            controller.Parse(Error("mine", "banned"), () => called++, "mine");
            Assert.Equal(Constants.BanTitle, NativeDialogs.Instance.Title);
            NativeDialogs.Instance.Press(Constants.DialogCloseButton);
            Assert.True(Player.QuitRequested);
            Assert.Equal(0, called);

            // The caller's own code runs the callback once and opens no popup.
            controller.Parse(Error("mine"), () => called++, "mine");
            Assert.Equal(1, called);
            Assert.False(PopupManager.IsPopupOpened("LostConnection"));

            // A code the caller did not list falls through to the LostConnection popup, and the
            // callback count stays at 1.
            controller.Parse(Error("other"), () => called++, "mine");
            Assert.Equal(1, called);
            Assert.True(PopupManager.IsPopupOpened("LostConnection"));
        }
    }
}
