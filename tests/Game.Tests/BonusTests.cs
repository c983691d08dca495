/*
 * Checks the bonus popup that opens with a new player's cashbox: taking the deposit bonus, its
 * interval before showing again, and the eight-days bonus that follows a deposit. Tests start from
 * CashboxTests.OpenCashbox, which reaches the cash-in tab of a new real-mode player. Dispose calls
 * NewPlayer after every test, since xUnit disposes each test's class instance when that test ends,
 * so the next test does not start with this one's deposits or open dialogs.
 */
using System;
using System.Linq;
using Core.Server;
using UI.Cashbox;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

namespace Game.Tests
{
    public class BonusTests : IDisposable
    {
        private static SessionData Session
        {
            get { return SessionData.Instance; }
        }

        public void Dispose()
        {
            CashboxTests.NewPlayer();
        }

        [Fact]
        public void TheDepositBonusIsShownTakenAndListedAndTheNextOneIsScheduled()
        {
            var box = CashboxTests.OpenCashbox();
            Assert.True(PopupManager.IsPopupOpened("BonusPopupTemplate"));
            var popup = Object.FindObjectOfType<RealBonusPopupController>();
            // The popup's background texture is loaded and it offers 10 more.
            Assert.NotNull(popup.BgTexture.mainTexture);
            Assert.Equal("10", popup.AdditionalSumBucks.GetComponent<UILabel>().text);

            // Taking it chooses its least deposit on the cash-in tabs.
            var cashIn = box.CashInContainer.GetComponent<CashInController>();
            popup.GetBonus();
            Player.Frame();
            Assert.False(PopupManager.IsPopupOpened("BonusPopupTemplate"));
            Assert.True(cashIn.sumsToggles[0].value);
            // Paying needs an e-mail on the account, set here without the registration popup.
            Session.UserData.Profile.UserContact.Email = "player@mail.example";
            cashIn.OnConfirmPayment();
            CashboxTests.Answer(Constants.DialogOkayButton);
            Assert.True(Loop.Until(CashboxTests.Idle));
            // 20 above the new player's 1000: the deposit plus the bonus taken for it.
            Assert.Equal(1020, Session.Balance);
            // The eight-days bonus is then the one available, and the only scheduled notification
            // is for it.
            Assert.Equal("eightdays1", Session.UserBonuses.AvailableBonuses.Single().SysName);
            Assert.Equal("eightdays1", NotificationCenter.Instance.Scheduled.Single().sysName);

            PopupManager.Open("BonusItemsPopup");
            Player.Frame();
            // Rows without children are skipped; each remaining row's first child is read as the
            // entry.
            var rows = Object.FindObjectOfType<BonusItemsPopupController>().Rows.Where(r => r.childCount > 0).Select(r => r.GetChild(0)).ToArray();
            Assert.Equal(2, rows.Length);
            Assert.Equal("Deposit bonus", rows[0].Find("Cell1").GetComponent<UILabel>().text);
            // The deposit bonus row shows 0%, the eight-days one a more-information link.
            Assert.Equal("0%", rows[0].Find("Cell6/Percentage").GetComponent<UILabel>().text);
            Assert.Equal("Eight days bonus", rows[1].Find("Cell1").GetComponent<UILabel>().text);
            Assert.Equal(Constants.BonusMoreInformation, rows[1].Find("Cell6/Link").GetComponent<UILabel>().text);
        }

        [Fact]
        public void ABonusPopupIsNotShownAgainWithinItsInterval()
        {
            CashboxTests.OpenCashbox();
            Assert.True(PopupManager.IsPopupOpened("BonusPopupTemplate"));
            PopupManager.CloseAllPopups();
            // With the cashier refresh off, ChangeScene reopens the cashbox as OpenCashbox does.
            Session.IsCashierRefresh = false;
            TopBar.Instance.ChangeScene();
            var box = Object.FindObjectOfType<CashboxController>();
            Assert.True(Loop.Until(() => box.CashInContainer.activeSelf && CashboxTests.Idle()));
            // Reopened within its interval, the bonus popup does not appear.
            Assert.False(PopupManager.IsPopupOpened("BonusPopupTemplate"));
            Assert.Contains("added", Session.ShowedBonusesList);
        }

        [Fact]
        public void TheEightDaysBonusPopupCountsDownToItsNextDay()
        {
            var box = CashboxTests.OpenCashbox();
            // The deposit bonus popup is closed unused before paying.
            PopupManager.Close("BonusPopupTemplate");
            var cashIn = box.CashInContainer.GetComponent<CashInController>();
            Session.UserData.Profile.UserContact.Email = "player@mail.example";
            cashIn.OnConfirmPayment();
            CashboxTests.Answer(Constants.DialogOkayButton);
            Assert.True(Loop.Until(CashboxTests.Idle));

            PopupManager.CloseAllPopups();
            Session.IsCashierRefresh = false;
            TopBar.Instance.ChangeScene();
            // After a deposit, reopening the cashbox shows the bonus popup again, now with a
            // countdown.
            Assert.True(Loop.Until(() => PopupManager.IsPopupOpened("BonusPopupTemplate")));
            var popup = Object.FindObjectOfType<RealBonusPopupController>();
            // One frame lets the popup fill its countdown.
            Player.Frame();
            Assert.True(popup.RemainingTimeContainer.activeSelf);
            // 23:59 is just under a day, so the next day of the bonus is counted from the deposit
            // made moments ago.
            Assert.Equal("23", popup.HoursLabel.text);
            Assert.Equal("59", popup.MinutesLabel.text);
        }
    }
}
