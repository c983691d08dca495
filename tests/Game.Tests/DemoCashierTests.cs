/*
 * UI tests of the demo cashier popup in offline and fun sessions, and of the bankrupt popup that
 * opens it. Purchases go through Prime31.IAP. The first offline purchase is refused until
 * PayNextPurchaseForTest is called. Dispose calls CashboxTests.NewPlayer after each test, so the
 * next test starts as a new player.
 */
using System;
using Core.Server;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class DemoCashierTests : IDisposable
    {
        private static SessionData Session
        {
            get { return SessionData.Instance; }
        }

        /// <summary>
        /// xUnit calls Dispose once per test, on the fresh class instance it creates for that test.
        /// </summary>
        public void Dispose()
        {
            CashboxTests.NewPlayer();
        }

        /// <summary>
        /// Closes every popup before opening the cashier again. The refused purchase leaves the
        /// first cashier open, and without this FindObjectOfType could return that older one.
        /// </summary>
        private static DemoCashierController OpenDemoCashier()
        {
            PopupManager.CloseAllPopups();
            PopupManager.Open("DemoCashier");
            return Object.FindObjectOfType<DemoCashierController>();
        }

        [Fact]
        public void OfflineAPurchaseIsRefusedByTheStoreUntilItIsPaid()
        {
            SlotTests.OpenOfflineSlot(500);
            OpenDemoCashier().PerformPurchase("1000");
            // After the refusal the cashier is still open and the balance stays at 500.
            Assert.True(Loop.Until(CashboxTests.Idle));
            Assert.True(PopupManager.IsPopupOpened("DemoCashier"));
            Assert.Equal(500, Session.Balance);

            Prime31.IAP.PayNextPurchaseForTest();
            OpenDemoCashier().PerformPurchase("1000");
            Assert.True(Loop.Until(() => !PopupManager.IsOpenedPopupExist()));
            // The paid 1000 is added to the 500, making 1500, and the demo top bar shows it with
            // two decimals.
            Assert.Equal(1500, Session.Balance);
            Assert.Equal("1,500.00", TopBarDemo.Instance.BalanceLabel.text);
        }

        [Fact]
        public void ARealPlayersPaidPurchaseOfDemoCoinsIsAddedByTheServer()
        {
            CashboxTests.NewPlayer();
            OnlineSlotTests.OpenOnlineSlot("fruit");
            // The hall's demo game button: the player plays his fun balance.
            Session.IsFun = true;
            try
            {
                Assert.Equal(10000, Session.Balance);
                Prime31.IAP.PayNextPurchaseForTest();
                OpenDemoCashier().PerformPurchase("5000");
                // The starting 10000 plus the purchased 5000 makes 15000. The wait also requires
                // every popup to have closed.
                Assert.True(Loop.Until(() => Session.Balance == 15000 && !PopupManager.IsOpenedPopupExist()));
                Assert.Equal("15,000.00", TopBar.Instance.BalanceLabel.text);
            }
            finally
            {
                Session.IsFun = false;
            }
        }

        [Fact]
        public void BankruptOfflineOffersTheDemoCashier()
        {
            // A player who has played his offline coins away starts again: the offline start plays for fun.
            Loop.Reset();
            // The offline balance is saved as 0, so the splash screen leads to the demo slot menu
            // with nothing left to bet.
            GamePrefs.Add("OfflineBalance", 0);
            Host.Scenes.Register();
            SceneManager.LoadScene("SplashScreen");
            Assert.True(Loop.Until(() => SceneManager.GetActiveScene().name == "SlotmenuDemo"));
            Assert.True(Loop.Until(() => SessionData.Instance.IsSlotMenuLoaded));

            SlotTests.Press("SpinMessage");
            Assert.True(Loop.Until(() => PopupManager.IsPopupOpened("Bankrupt")));
            var bankrupt = Object.FindObjectOfType<BankruptPopupController>();
            // A frame passes before the popup's containers and label are read.
            Player.Frame();
            Assert.True(bankrupt.FunContainer.activeSelf);
            Assert.False(bankrupt.RealContainer.activeSelf);
            Assert.Equal(Session.DemoBankruptMoney.ToString(), bankrupt.FunBankruptLabel.text);
            bankrupt.OpenDemoCashier();
            Player.Frame();
            Assert.False(PopupManager.IsPopupOpened("Bankrupt"));
            Assert.True(PopupManager.IsPopupOpened("DemoCashier"));
        }
    }
}
