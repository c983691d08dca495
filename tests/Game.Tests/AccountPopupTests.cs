/*
 * Drives the game's account popups through whole user flows: registration, password restore, the
 * profile form and its date picker, the sound and notification switches, the agreement, support
 * and lost connection. Each test calls Start, which resets the player as a new or the same device,
 * waits from the splash scene to the game hall and for the user data, then opens a slot. Open, Tap
 * and Answer act and then run the player loop briefly, while server replies are awaited with
 * Loop.Until, whose result is always asserted. All steps share the SessionData singleton, popup
 * root, native dialogs and console.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Core.Server;
using UnitySlot;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class AccountPopupTests
    {
        /// <summary>
        /// Every test reads and writes this one shared instance, so values set in a step, or left
        /// by an earlier start, stay for the next.
        /// </summary>
        private static SessionData Session
        {
            get { return SessionData.Instance; }
        }

        // A start against the game-server stand-in (a new device, or the same one again), then the
        // real slot scene with its top bar and popup root.
        private static void Start(bool newDevice = true)
        {
            // A new device resets the loop with "real" and drops the remembered device id; the
            // same device only resets the player, so settings saved before stay, as the switch
            // test relies on.
            if (newDevice)
            {
                Loop.Reset("real");
                // A new install: the device id kept in memory goes with the cleared settings.
                typeof(SessionData).GetProperty("_DeviceIdentifier", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(Session, null);
            }
            else
            {
                Player.Reset();
            }
            Host.Scenes.Register();
            SceneManager.LoadScene("SplashScreen");
            // The splash moves on to Gamehall by itself; a start that never gets there fails here
            // instead of at a later, less clear step.
            Assert.True(Loop.Until(() => SceneManager.GetActiveScene().name == "Gamehall"));
            var loaded = false;
            // The user data is loaded and awaited before the slot opens, so profile values such as
            // the e-mail are current when the tests read them.
            ServerHelper.LoadUserData(() => loaded = true);
            Assert.True(Loop.Until(() => loaded));
            Loop.OpenSlot("bookofra");
        }

        private static string NewEmail()
        {
            return "p" + Guid.NewGuid().ToString("N").Substring(0, 10) + "@mail.example";
        }

        /// <summary>
        /// Sets the account's e-mail by the server call itself, without any popup, and waits for
        /// the callback given second; used where a test needs an account that already has an
        /// e-mail.
        /// </summary>
        private static void GiveEmail(string email)
        {
            var done = false;
            ServerHelper.ChangeEmail(email, () => done = true, null);
            Assert.True(Loop.Until(() => done));
        }

        /// <summary>
        /// Runs the player two steps so the popup is built, then finds it under the popup root by
        /// the "(Clone)" suffix Unity gives instantiated copies; if it is not there, Find gives
        /// null and the .gameObject access throws, failing the test.
        /// </summary>
        private static GameObject Open(string popup)
        {
            PopupManager.Open(popup);
            Player.Run(2);
            return PopupManager.Instance.transform.Find(popup + "(Clone)").gameObject;
        }

        /// <summary>
        /// One frame lets the tapped button's handlers run; anything that waits on the server still
        /// needs Loop.Until after this.
        /// </summary>
        private static void Tap(string button)
        {
            Host.AccountPopups.Tap(button);
            Player.Frame();
        }

        // A person's OK in the open native dialog, with the text typed in a prompt.
        private static void Answer(string text = "")
        {
            // Asserting the dialog is open first keeps an answer from being sent when the tap
            // opened nothing; the default empty text serves dialogs that only need OK.
            Assert.True(NativeDialogs.Instance.IsOpen);
            NativeDialogs.Instance.Press(Constants.DialogOkayButton, text);
            Player.Frame();
        }

        // What is printed (the server's too) from the tap until the outcome.
        private static string Logged(string tap, Func<bool> runUntil)
        {
            var log = new StringWriter();
            var console = Console.Out;
            // The console is swapped for a StringWriter around both the tap and the wait, since
            // the output sought, such as a mailed password, may only come once the server replies.
            Console.SetOut(log);
            try
            {
                Tap(tap);
                Assert.True(Loop.Until(runUntil));
            }
            finally
            {
                // Restored in finally, so a failed wait does not leave later tests writing into
                // this writer.
                Console.SetOut(console);
            }
            return log.ToString();
        }

        [Fact]
        public void RegistrationFromTheSettingsSendsTheEmailAndShowsItThere()
        {
            Start();
            var settings = Open("Setting").GetComponent<SettingsController>();
            Tap("Email");
            // The Email button of the settings opens the registration popup, and its text key
            // shows it was opened from the settings.
            var registration = PopupManager.Instance.transform.Find("RegistrationPopup(Clone)").GetComponent<RegistrationPopupController>();
            Assert.Equal("popup_registration_settings_text", registration.MainTextLocalize.key);

            var email = NewEmail();
            // SendMessage hands the address to the popup's onReceivedEmail as if the user had
            // entered it, skipping the native input.
            registration.gameObject.SendMessage("onReceivedEmail", email);
            Tap("Continue");
            // The settings label changing to the address is awaited as the sign the server took
            // it; the session profile must then hold it too.
            Assert.True(Loop.Until(() => settings.EmailLabel.text == email));
            Assert.Equal(email, Session.UserData.Profile.UserContact.Email);
            // After the flow no preloader is left open and no listener remains for the settings'
            // change-email event.
            Assert.False(PopupManager.IsPopupOpened("SystemPreloader"));
            Assert.False(EventMessenger.Instance.IsEventExist("settigsPopup_changeEmail"));
        }

        [Fact]
        public void RegistrationRefusesAnEmptyOrMalformedEmailAndSendsNothing()
        {
            Start();
            var registration = Open("RegistrationPopup");
            // An empty address, one with nothing after the @, and one with a space and no @.
            foreach (var email in new[] { string.Empty, "me@", "me mail.example" })
            {
                registration.GetComponent<RegistrationPopupController>().EmailInput.value = email;
                // An empty toast resets LastToast, so the check below sees the toast of this tap
                // and not the one left by the previous address.
                PhoneUtils.ShowToast(string.Empty);
                Tap("Continue");
                Assert.Equal(Constants.DefaultErrorMessage, PhoneUtils.LastToast);
                Assert.False(PopupManager.IsPopupOpened("SystemPreloader"));
            }
            // Reloading the profile shows nothing reached the server: the new device's e-mail is
            // still null afterwards.
            var reloaded = false;
            ServerHelper.GetUserProfile(() => reloaded = true);
            Assert.True(Loop.Until(() => reloaded));
            Assert.Null(Session.UserData.Profile.UserContact.Email);
        }

        [Fact]
        public void ATakenEmailLeadsToTheRestoreWhoseMailedPasswordLogsInAgain()
        {
            Start();
            var email = NewEmail();
            GiveEmail(email);
            // A second new-device start makes another account, so the address given above now
            // belongs to someone else.
            Start();

            var registration = Open("RegistrationPopup");
            registration.SendMessage("onReceivedEmail", email);
            Tap("Continue");
            // Registering the taken address opens the password restore instead; two more steps let
            // it fill its labels.
            Assert.True(Loop.Until(() => PopupManager.IsPopupOpened("PasswordRestorePopup")));
            Player.Run(2);
            var restore = PopupManager.Instance.transform.Find("PasswordRestorePopup(Clone)").GetComponent<PasswordRestorePopupController>();
            // The restore shows the address in square brackets.
            Assert.Equal("[" + email + "]", restore.EmailLabel.text);

            var mail = Logged("Restore", () => PhoneUtils.LastToast == Constants.RestorePasswordMessage);
            // The password appears only in the printed mail line "[Mail] To <address>: your new
            // password is <digits>", so it is read from the log; Regex.Escape keeps the dots in
            // the address from matching any character.
            var password = Regex.Match(mail, "\\[Mail\\] To " + Regex.Escape(email) + ": your new password is (\\d+)").Groups[1].Value;
            // When the line is missing the match fails and its group value is an empty string,
            // which this catches.
            Assert.NotEmpty(password);
            Tap("Password");
            // The mailed password is typed at the native prompt the Password button opens and
            // lands in the popup's input.
            Answer(password);
            Assert.Equal(password, restore.PasswordInput.value);

            // Clearing the bonuses lets the wait below tell that the load after the login has run,
            // by their being set again.
            Session.UserBonuses = null;
            Tap("SetPassword");
            Assert.True(Loop.Until(() => Session.UserBonuses != null && !PopupManager.IsOpenedPopupExist()));
            Assert.True(Session.IsLoggedIn);
            // The login is kept under credentialLogin as the e-mail.
            Assert.Equal(email, GamePrefs.GetString("credentialLogin"));
            Assert.Equal(email, Session.UserData.Profile.UserContact.Email);
        }

        [Fact]
        public void AWrongRestorePasswordReopensTheRestoreAndAnUnknownEmailIsToldByTheServer()
        {
            Start();
            var email = NewEmail();
            GiveEmail(email);
            Start();

            // The restore popup is opened directly here, so the address it works on is put in
            // TempUserEmail first.
            Session.TempUserEmail = email;
            Open("PasswordRestorePopup");
            Tap("Password");
            // A password that was never mailed.
            Answer("000000");
            // Reset so only this attempt's toast can satisfy the wait.
            PhoneUtils.ShowToast(string.Empty);
            Tap("SetPassword");
            // A wrong password brings the restore popup back with the wrong-password toast; both
            // are awaited together.
            Assert.True(Loop.Until(() => PopupManager.IsPopupOpened("PasswordRestorePopup") && PhoneUtils.LastToast == Constants.RestoreWrongPasswordMessage));

            PopupManager.Close("PasswordRestorePopup");
            // A new address that no account has; the server's refusal text is shown as the toast
            // word for word.
            Session.TempUserEmail = NewEmail();
            Open("PasswordRestorePopup");
            Tap("Restore");
            Assert.True(Loop.Until(() => PhoneUtils.LastToast == "No account has this e-mail"));
        }

        [Fact]
        public void TheProfileFormIsCheckedSavedAndReadBack()
        {
            Start();
            Open("Setting");
            Tap("Form");
            Tap("FirstName");
            Answer("Ann");
            Tap("LastName");
            Answer("Lee");
            Tap("BirthDate");
            // The birth date comes from the native date picker, not a prompt.
            NativePicker.Instance.PickDate(new DateTime(1990, 5, 17));
            Tap("Next");
            Tap("Country");
            // Index 1 of the country list is what is read back as "Ukraine" below.
            NativePicker.Instance.Pick(1);
            Tap("City");
            // A city with a hyphen and a digit is taken and read back unchanged, unlike a first
            // name with a digit in the field-checks test.
            Answer("Saint-Petersburg 2");
            Tap("Phone");
            Answer("79123456789");
            Tap("Address");
            Answer("Main street 1");
            Tap("Save");
            // Saving ends in a native dialog with the saved header; Answer closes it with OK.
            Assert.True(Loop.Until(() => NativeDialogs.Instance.IsOpen && NativeDialogs.Instance.Title == Constants.NativeMessageSavedHeader));
            Answer();
            Assert.False(PopupManager.IsPopupOpened("SystemPreloader"));

            // These session fields are cleared first, so the equal values below can only have come
            // back from GetUserData.
            Session.FirstName = Session.City = Session.Country = Session.Mobile = null;
            Session.BirthDate = null;
            var loaded = false;
            ServerHelper.GetUserData(() => loaded = true);
            Assert.True(Loop.Until(() => loaded));
            Assert.Equal(new[] { "Ann", "Lee", "Ukraine", "Saint-Petersburg 2", "79123456789", "Main street 1" },
                new[] { Session.FirstName, Session.LastName, Session.Country, Session.City, Session.Mobile, Session.Address });
            Assert.Equal(new DateTime(1990, 5, 17), Session.BirthDate);
            // No sex is chosen in the form, and it reads back as 0.
            Assert.Equal(0, Session.Sex);

            // The saved profile reopened: the phone is the first field typed in.
            PopupManager.Close("Setting");
            Player.Frame();
            var settings = Open("Setting").GetComponent<SettingsController>();
            Tap("Form");
            Tap("Next");
            Tap("Phone");
            Answer("79001112233");
            // Eleven digits starting with 7 are shown with that 7 as the +7 country code and the
            // other ten grouped 3, 3, 2, 2: 79001112233 becomes +7 (900) 111-22-33.
            Assert.Equal("+7 (900) 111-22-33", settings.PhoneInput.value);
        }

        [Fact]
        public void TheFieldChecksMarkEmptyAndMalformedFieldsAndKeepTheStep()
        {
            Start();
            var settings = Open("Setting").GetComponent<SettingsController>();
            Tap("Form");
            Tap("Next");
            // Next with an empty form keeps the first step showing and the second hidden.
            Assert.True(settings.FormStep1.activeSelf);
            Assert.False(settings.FormStep2.activeSelf);
            // Each required field of the first step gets the warning icon and the bad background
            // sprite.
            foreach (var field in new[] { settings.NameLabel, settings.SurnameLabel, settings.BirthDateLabel })
            {
                Assert.True(field.transform.Find("WarningIcon").GetComponent<UISprite>().enabled);
                Assert.Equal("textfields_anketa_bad", field.transform.Find("Background").GetComponent<UISprite>().spriteName);
            }
            // The patronymic has no warning while empty, so it is not required.
            Assert.False(settings.PatronymicLabel.transform.Find("WarningIcon").GetComponent<UISprite>().enabled);

            // A name of other than letters is refused and kept out of the input; an empty one asks again.
            Tap("FirstName");
            Answer("Ann2");
            Assert.Equal(Constants.FieldFillError, PhoneUtils.LastToast);
            Assert.Equal(string.Empty, settings.NameInput.value);
            Tap("FirstName");
            // A single space counts as empty.
            Answer(" ");
            Assert.True(NativeDialogs.Instance.IsOpen);
            Answer("Ann");
            Assert.Equal("Ann", settings.NameInput.value);
            // A valid name clears the warning the empty field had.
            Assert.False(settings.NameLabel.transform.Find("WarningIcon").GetComponent<UISprite>().enabled);

        }

        [Fact]
        public void TheDatePickerBuildsTheDaysOfTheChosenMonth()
        {
            Start();
            // Settings opens first; its birth-date input is where Done puts the chosen date.
            var settings = Open("Setting").GetComponent<SettingsController>();
            var picker = Open("CustomDatePickerPopup").GetComponent<CustomDatePickerController>();
            // Each Roll turns the wheel named first to the value named after it.
            Host.AccountPopups.Roll("Months January");
            Host.AccountPopups.Roll("Days 31");
            Host.AccountPopups.Roll("Years 2000");
            // 31 January 2000 moved to February is clamped to 29, as 2000 is a leap year
            // (divisible by 400).
            Host.AccountPopups.Roll("Months February");
            Assert.Equal(29, picker.DaysPicker.CurrentValue);
            // Five labels with the chosen day at index 2, the centre, in the selected colour;
            // after the month's last day the wheel runs on from 1.
            Assert.Equal(new[] { "27", "28", "29", "1", "2" }, picker.DaysPicker.uiLabels.Select(l => l.text));
            Assert.Equal(picker.selectedItemsColor, picker.DaysPicker.uiLabels[2].color);
            // 2001 is not a leap year, so the 29th becomes the 28th.
            Host.AccountPopups.Roll("Years 2001");
            Assert.Equal(28, picker.DaysPicker.CurrentValue);

            Tap("Done");
            Assert.False(PopupManager.IsPopupOpened("CustomDatePickerPopup"));
            // Done closes the picker and writes the date as two-digit day and month and four-digit
            // year, joined by dots.
            Assert.Equal("28.02.2001", settings.BirthDateInput.value);
        }

        [Fact]
        public void SoundMusicAndNotificationSwitchesChangeTheSessionAndAreKeptAcrossAStart()
        {
            Start();
            Open("Setting");
            // Each switch is on for a new device, so one tap turns it off.
            Tap("Sound");
            Tap("Music");
            Tap("Notifications");
            Assert.False(Session.IsPlaySound);
            Assert.False(Session.IsPlayMusic);
            Assert.False(Session.IsShowNotification);

            // The same-device start keeps what was saved, and the reopened popup's toggles show
            // it.
            Start(newDevice: false);
            var settings = Open("Setting").GetComponent<SettingsController>();
            Assert.False(settings.SoundCheckbox.GetComponent<UIToggle>().value);
            Assert.False(settings.MusicCheckbox.GetComponent<UIToggle>().value);
            Assert.False(settings.NotificationCheckbox.GetComponent<UIToggle>().value);
            // A tap after the restart turns the sound back on.
            Tap("Sound");
            Assert.True(Session.IsPlaySound);
        }

        [Fact]
        public void TheNotificationSwitchClearsTheScheduledOnesAndTheAllowPopupTurnsThemOn()
        {
            Start();
            // Two hours from now, so the demo bonus lies in the future and its notification is
            // scheduled, as the next check shows.
            Session.NextDemoCumulativeBonusTime = DateUtil.currentTimeSeconds() + 7200;
            NotificationCenter.Instance.ScheduleDemoCumulativeBonusNotification();
            Assert.Contains(NotificationCenter.Instance.Scheduled, n => n.sysName == "demoCoinsBonus");
            Open("Setting");
            // Turning notifications off drops every scheduled one and marks the setting as
            // changed.
            Tap("Notifications");
            Assert.Empty(NotificationCenter.Instance.Scheduled);
            Assert.True(Session.IsNotificationSettingChanged);
            PopupManager.Close("Setting");

            // Set false first so the check after Allow shows the tap turned it on.
            Session.IsApplyNotification = false;
            Open("EnableNotification");
            Tap("Allow");
            Assert.True(Session.IsShowNotification);
            Assert.True(Session.IsApplyNotification);
            // Allow also turns notifications on and registers for them.
            Assert.True(NotificationCenter.Instance.IsRegistered);
        }

        [Fact]
        public void TheAgreementIsAcceptedOnlyOnceTickedAndThenClosesForTheCashOut()
        {
            Start();
            var settings = Open("Setting").GetComponent<SettingsController>();
            Tap("Agreement");
            Assert.Equal(Constants.AgreementAccept, settings.AcceptLabel.text);
            // Accept before the tick changes nothing.
            Tap("Accept");
            Assert.False(Session.IsAcceptAgreement);

            var told = 0;
            Action closed = () => told++;
            // A counting listener shows how often the cash-out close event fires; it is removed in
            // finally so a failing tap cannot leave it on the shared messenger for later tests.
            EventMessenger.Instance.AddListener("cashOut_settingsPopupClosed", closed);
            try
            {
                Tap("AcceptCheckbox");
                Assert.True(settings.AcceptButton.isEnabled);
                Tap("Accept");
            }
            finally
            {
                EventMessenger.Instance.RemoveListener("cashOut_settingsPopupClosed", closed);
            }
            Assert.True(Session.IsAcceptAgreement);
            Assert.Equal(Constants.AgreementAccepted, settings.AcceptLabel.text);
            // The event fired exactly once and the settings popup closed itself.
            Assert.Equal(1, told);
            Assert.False(PopupManager.IsPopupOpened("Setting"));
        }

        [Fact]
        public void SupportSendsTheMessageAndShowsTheSuccessDialog()
        {
            Start();
            var email = NewEmail();
            // Support needs an account with an e-mail, as the next test shows, so one is given
            // first.
            GiveEmail(email);
            var support = Open("SupportPopup").GetComponent<SupportController>();
            Tap("Name");
            Answer("Ann");
            Tap("Message");
            Answer("Help me");
            // A message as short as "Help me" is refused with a toast and the prompt stays open,
            // so the next Answer types into it again.
            Assert.Equal(Constants.SupportMessageFieldError, PhoneUtils.LastToast);
            Answer("My free spins did not start.");
            Tap("Subject");
            // Index 1 of the subjects is the one whose short title is SupportShortSubject2.
            NativePicker.Instance.Pick(1);
            Assert.Equal(Constants.SupportShortSubject2, support.CurrentSubject.text);

            // The sent message is printed by the server, so it is read from the log once the
            // success dialog opens.
            var log = Logged("Send", () => NativeDialogs.Instance.IsOpen && NativeDialogs.Instance.Title == Constants.SupportSuccessTitle);
            // The line joins the sender's name, the e-mail given above and the subject's full
            // title before the message; the log is passed as the failure text so a mismatch shows
            // what was printed.
            Assert.True(log.Contains("[Support] From Ann <" + email + ">, Вопрос технической службе поддержки: My free spins did not start."), log);
            Answer();
            // OK on the success dialog leaves no popup open.
            Assert.False(PopupManager.IsOpenedPopupExist());
        }

        [Fact]
        public void SupportAsksForAnEmailFirstAndRefusesEmptyFields()
        {
            Start();
            Open("SupportPopup");
            // Without an e-mail, Send opens the registration popup, marked as coming from support.
            Tap("Send");
            Assert.True(PopupManager.IsPopupOpened("RegistrationPopup"));
            Assert.Equal(RegistrationType.Support, Session.RegistrationPopupType);
            PopupManager.CloseAllPopups();

            GiveEmail(NewEmail());
            var support = Open("SupportPopup").GetComponent<SupportController>();
            // Sending with both fields empty shows the name error, marks both fields and opens no
            // dialog; Player.Run(5) gives the checks time with no condition to wait on.
            Tap("Send");
            Player.Run(5);
            Assert.Equal(Constants.SupportNameFieldError, PhoneUtils.LastToast);
            Assert.Equal("textfields_anketa_bad", support.NameInputTransform.Find("Background").GetComponent<UISprite>().spriteName);
            Assert.Equal("textfields_anketa_bad", support.MessageInputTransform.Find("Background").GetComponent<UISprite>().spriteName);
            Assert.False(NativeDialogs.Instance.IsOpen);
        }

        [Fact]
        public void ASpinWhoseConnectionIsResetOnTheWayOpensLostConnection()
        {
            Start();
            var server = GameServerProxy.Target;
            // A server that reads the request, then resets the connection.
            var resetter = new TcpListener(IPAddress.Loopback, 0);
            resetter.Start();
            // The accept loop runs on a background thread, so it cannot keep the test process
            // alive, and it ends through the exception AcceptSocket throws once the listener is
            // stopped in finally.
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var socket = resetter.AcceptSocket();
                        // The request is read before the reset, so the failure comes after it has
                        // been sent.
                        socket.Receive(new byte[4096]);
                        // Linger on with zero time makes Close send a TCP reset instead of an
                        // orderly close.
                        socket.LingerState = new LingerOption(true, 0);
                        socket.Close();
                    }
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true }.Start();
            // The game server address is pointed at this listener and put back in finally before
            // the listener is stopped.
            GameServerProxy.Target = new Uri("http://127.0.0.1:" + ((IPEndPoint)resetter.LocalEndpoint).Port);
            try
            {
                SlotTests.Press("SpinMessage");
                Assert.True(Loop.Until(() => PopupManager.IsPopupOpened("LostConnection")));
            }
            finally
            {
                GameServerProxy.Target = server;
                resetter.Stop();
            }
        }

        [Fact]
        public void ReconnectWaitsForTheServerAndThenTheSlotGoesOn()
        {
            Start();
            var slot = CommonHelper.SlotController;
            var server = GameServerProxy.Target;
            // Nothing is expected to listen on loopback port 1, so each request fails until the
            // real address is put back.
            GameServerProxy.Target = new Uri("http://127.0.0.1:1");
            try
            {
                SlotTests.Press("SpinMessage");
                Assert.True(Loop.Until(() => PopupManager.IsPopupOpened("LostConnection")));
                Player.Run(2);
                var container = PopupManager.Instance.transform.Find("LostConnection(Clone)/Container").gameObject;
                Tap("Retry");
                // Right after Retry the container is hidden while the attempt runs; it shows again
                // when that attempt fails too, the popup stays and the slot is still idle.
                Assert.False(container.activeSelf);
                Assert.True(Loop.Until(() => container.activeSelf));
                Assert.True(PopupManager.IsPopupOpened("LostConnection"));
                Assert.Equal(SlotGameState.Idle, slot.slotState);
            }
            finally
            {
                GameServerProxy.Target = server;
            }

            // With the server back, Retry closes every popup, the game has no error and a full
            // spin goes through.
            Tap("Retry");
            Assert.True(Loop.Until(() => !PopupManager.IsOpenedPopupExist()));
            Assert.False(GameState.CurrentGame.IsError);
            SlotTests.SpinAndWait();
            Assert.False(GameState.CurrentGame.IsError);
        }
    }
}
