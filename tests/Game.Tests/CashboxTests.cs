/*
 * Exercises the cashbox of a new real-mode player: cash-in by card, mobile and QIWI, typed-sum
 * limits, cash-out to a card or a mobile number with its checks, the paged history and the
 * bankrupt popup's way to the cashbox. OpenCashbox gives each test a cashbox in a slot after
 * NewPlayer, and Dispose runs NewPlayer again after every test. Helpers close the bonus popup,
 * fill the profile fields cash-out needs, answer native dialogs once they open and read history
 * rows by child name. Server steps are awaited with Loop.Until on Idle or the expected balance.
 */
using System;
using System.Linq;
using System.Reflection;
using Core.Server;
using UI.Cashbox;
using UnitySlot;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

namespace Game.Tests
{
    public class CashboxTests : IDisposable
    {
        private static SessionData Session
        {
            get { return SessionData.Instance; }
        }

        // The next start is a new player, not this test's one with its money moved.
        public void Dispose()
        {
            NewPlayer();
        }

        // The cashbox of a new real-mode player (1000 USD), opened by the top bar's cashbox button in a
        // slot, once its start (settings, bonuses, history, balance, the first bonus popup) is done.
        public static CashboxController OpenCashbox()
        {
            NewPlayer();
            OnlineSlotTests.OpenOnlineSlot("fruit");
            PopupManager.CloseAllPopups();
            Session.IsCashierRefresh = false;
            TopBar.Instance.ChangeScene();
            var box = Object.FindObjectOfType<CashboxController>();
            // The wait ends once the cash-in tab shows and no preloader is left.
            Assert.True(Loop.Until(() => box.CashInContainer.activeSelf && Idle()));
            return box;
        }

        // A new install: the start registers a new player (1000 USD, the deposit bonus to take). A dialog
        // or picker that an earlier test left open is closed while its screen is still there.
        public static void NewPlayer()
        {
            // The cashbox's remembered tab and sums, as a new process starts them.
            Session.CashierInPaymentType = PaymentType.CreditCard;
            // Set back so no sum or tab chosen in an earlier test carries over.
            Session.TempOtherBillingSum = new int[3];
            Session.TempIndexBillingSum = new[] { -1, -1, -1 };
            // Cancelling the picker and pressing the dialog's cancel button end a leftover input
            // without choosing or confirming anything.
            if (NativePicker.Instance.IsOpen)
            {
                NativePicker.Instance.Cancel();
            }
            if (NativeDialogs.Instance.IsOpen)
            {
                NativeDialogs.Instance.Press(Constants.DialogCancelButton);
            }
        }

        public static bool Idle()
        {
            // The wait condition after server steps: true once no preloader popup is open.
            return !PopupManager.IsPopupOpened("SystemPreloader");
        }

        // A tap on a button of the device's dialog, with the text typed into a prompt.
        public static void Answer(string button, string text = "")
        {
            // Unlike an immediate press, this waits for the dialog, which may only open after a
            // server reply.
            Assert.True(Loop.Until(() => NativeDialogs.Instance.IsOpen));
            NativeDialogs.Instance.Press(button, text);
            Player.Frame();
        }

        private static CashInController CashIn(CashboxController box)
        {
            // The deposit bonus popup opens with the cashbox and is closed before the tab is used.
            PopupManager.Close("BonusPopupTemplate");
            return box.CashInContainer.GetComponent<CashInController>();
        }

        // Paying takes an account with an e-mail; the registration popup (another part) gives it.
        private static void Pay(CashInController cashIn)
        {
            Session.UserData.Profile.UserContact.Email = "player@mail.example";
            cashIn.OnConfirmPayment();
        }

        private static CashOutController CashOut(CashboxController box)
        {
            PopupManager.Close("BonusPopupTemplate");
            // The settings popup (another part) fills the profile and accepts the agreement.
            Session.FirstName = "Ivan";
            Session.LastName = "Petrov";
            Session.IsAcceptAgreement = true;
            // The cash-out tab is switched to, and a frame lets it set up.
            box.SwitchContainer("CashOutContainer");
            Player.Frame();
            return box.CashOutContainer.GetComponent<CashOutController>();
        }

        private static string Text(Transform row, string child)
        {
            return row.Find(child).GetComponent<UILabel>().text;
        }

        private static Transform[] HistoryRows(CashboxController box)
        {
            // Rows are the grid's children in sibling order, newest first as the history checks
            // show.
            return box.HistoryContainer.GetComponent<CashHistoryController>().contentGrid.transform.Cast<Transform>().ToArray();
        }

        private static string Label(UIToggle toggle)
        {
            return toggle.transform.Find("Label").GetComponent<UILabel>().text;
        }

        [Fact]
        public void CashInByANewCardGoesThroughThePaymentPageThenTheSavedCardIsRebilled()
        {
            var box = OpenCashbox();
            var cashIn = CashIn(box);
            // A new player has no saved card, so the number shows the new-card choice.
            Assert.Equal(Constants.CashboxNewCard, cashIn.numberInput.text);

            cashIn.OnSelectDefaultSum("2");
            Pay(cashIn);
            Answer(Constants.DialogOkayButton);
            // The first payment by a new card gives the billing message; the saved card later
            // gives the rebilling one.
            Assert.Equal(Constants.VisaBillingSuccessMessage, NativeDialogs.Instance.Message);
            Assert.True(Loop.Until(Idle));
            // 50 and the deposit bonus's 100% of it.
            Assert.Equal(1100, Session.Balance);

            cashIn.OnSelectNumber();
            // The card used is now offered masked, ahead of the new-card choice.
            Assert.Equal(new[] { "4111 11** **** 1111", Constants.CashboxNewCard }, NativePicker.Instance.Items);
            NativePicker.Instance.Pick(0);
            Assert.Equal("4111 11** **** 1111", cashIn.numberInput.text);
            Pay(cashIn);
            Answer(Constants.DialogOkayButton);
            Assert.Equal(Constants.VisaReBillingSuccessMessage, NativeDialogs.Instance.Message);
            // 1150 is only 50 more, so the second payment brings no bonus.
            Assert.True(Loop.Until(() => Idle() && Session.Balance == 1150));

            box.SwitchContainer("HistoryContainer");
            Assert.True(Loop.Until(Idle));
            var rows = HistoryRows(box);
            Assert.Equal(2, rows.Length);
            Assert.Equal("Deposit, Bank card", Text(rows[0], "OperationWithIcons"));
            // Newest first: the rebilled payment with no bonus above the first one with its 50.
            Assert.Equal(new[] { "50", "0" }, new[] { Text(rows[0], "Sum"), Text(rows[0], "Bonus") });
            Assert.Equal(new[] { "50", "50" }, new[] { Text(rows[1], "Sum"), Text(rows[1], "Bonus") });
        }

        [Fact]
        public void CashInByMobileAndByQiwiTakesTheTypedNumberAndSum()
        {
            var box = OpenCashbox();
            var cashIn = CashIn(box);
            cashIn.SendMessage("OnSelectPaymentType", "Mobile");
            // With numbers saved, the picker's add button gives the prompt.
            var picker = Session.Mobiles.Length > 0;
            cashIn.OnSelectNumber();
            if (picker)
            {
                NativePicker.Instance.Pick(-1);
            }
            // Ten digits typed are shown with +7 in front, grouped 3, 3, 2, 2.
            Answer(Constants.DialogOkayButton, "9123456789");
            Assert.Equal("+7 (912) 345-67-89", cashIn.numberInput.text);
            // Toggle 5 is the other-sum choice; 35 typed at its prompt becomes its label +35.
            cashIn.OnSelectDefaultSum("5");
            Answer(Constants.DialogOkayButton, "35");
            Assert.Equal("+35", Label(cashIn.sumsToggles[5]));
            Pay(cashIn);
            Answer(Constants.DialogCloseButton);
            Assert.Equal(Constants.MobileBillingSuccessMessage, NativeDialogs.Instance.Message);
            // 1070 is 70 above the start, twice the 35 paid.
            Assert.True(Loop.Until(() => Idle() && Session.Balance == 1070));

            cashIn.SendMessage("OnSelectPaymentType", "QIWI");
            // Toggle 1 on the QIWI tab is 20, shown in the QIWI popup with the number from the
            // tab.
            cashIn.OnSelectDefaultSum("1");
            var number = cashIn.numberInput.text;
            Pay(cashIn);
            Assert.True(Loop.Until(() => PopupManager.IsPopupOpened("QiwiPopup")));
            var qiwi = Object.FindObjectOfType<QiwiPopupController>();
            Player.Frame();
            Assert.Equal("20", qiwi.sumLabel.text);
            Assert.Equal(number, qiwi.phoneNumberLabel.text);
            // The balance rises by that 20 with no further action.
            Assert.True(Loop.Until(() => Session.Balance == 1090));
        }

        [Fact]
        public void ATypedSumOutsideTheTabsDepositRangeIsRefused()
        {
            var cashIn = CashIn(OpenCashbox());
            cashIn.OnSelectDefaultSum("5");
            // Below 10, above 1000 and not a number are each refused with a toast, the label
            // staying on the other-sum text.
            foreach (var sum in new[] { "9", "1001", "ten" })
            {
                Answer(Constants.DialogOkayButton, sum);
                Assert.Equal(Constants.CashboxInputSumErrorMessage, PhoneUtils.LastToast);
                Assert.Equal(Constants.CashboxAnotherSum, Label(cashIn.sumsToggles[5]));
            }
            Answer(Constants.DialogOkayButton, "1000");
            // 1000 is taken and shown with a thousands separator.
            Assert.Equal("+1,000", Label(cashIn.sumsToggles[5]));

            // The mobile tab takes at most 100.
            cashIn.SendMessage("OnSelectPaymentType", "Mobile");
            cashIn.OnSelectDefaultSum("5");
            Answer(Constants.DialogOkayButton, "101");
            // The mobile tab's limit keeps the prompt open on 101; cancelling it leaves toggle 1
            // chosen instead of the other-sum one.
            Assert.True(NativeDialogs.Instance.IsOpen);
            Answer(Constants.DialogCancelButton);
            Assert.True(cashIn.sumsToggles[1].value);
        }

        [Fact]
        public void CashOutToACardWaitsInTheHistoryUntilItIsDeleted()
        {
            var box = OpenCashbox();
            var cashOut = CashOut(box);
            // Apply stays off until the sum, card number and cardholder are all in.
            Assert.False(cashOut.applyButton.isEnabled);
            cashOut.OnEnterSum();
            Answer(Constants.DialogOkayButton, "30");
            cashOut.OnSelectNumber();
            Answer(Constants.DialogOkayButton, "4111111111111111");
            cashOut.OnEnterCardholder();
            Answer(Constants.DialogOkayButton, "ivan petrov");
            // The sum gets two decimals, the number groups of four and the holder capitals.
            Assert.Equal(new[] { "30.00", "4111 1111 1111 1111", "IVAN PETROV" }, new[] { cashOut.sumLabel.text, cashOut.numberLabel.text, cashOut.cardholderLabel.text });
            Assert.True(cashOut.applyButton.isEnabled);

            cashOut.applyButton.SendMessage("OnClick");
            Assert.True(Loop.Until(() => box.HistoryContainer.activeSelf && Idle() && HistoryRows(box).Length == 1));
            Assert.Equal(Constants.CashboxMessageOutSuccess, NativeDialogs.Instance.Message);
            Answer(Constants.DialogOkayButton);
            // 970: the 30 leaves the balance as soon as the request is made, while its history row
            // can still be cancelled.
            Assert.Equal(970, Session.Balance);
            var row = HistoryRows(box)[0];
            // The operation text carries a colour tag around the sub-marked card number, masked
            // but for its first and last four digits.
            Assert.Equal("Cash-out, Bank card\n[A8E0FBFF][sub]4111 **** **** 1111[/sub][-]", Text(row, "OperationWithIcons"));
            Assert.True(row.Find("Cancel").gameObject.activeSelf);

            row.GetComponent<CashHistoryItemController>().OnDeleteItem();
            // Deleting the pending request returns the 30 and marks the row cancelled, without its
            // cancel button.
            Assert.True(Loop.Until(() => Session.Balance == 1000 && Idle()));
            row = HistoryRows(box)[0];
            Assert.Equal(Constants.CashOutStatusCanceled, Text(row, "Status"));
            Assert.False(row.Find("Cancel").gameObject.activeSelf);
        }

        [Fact]
        public void CashOutToAMobileTakesANumberTypedAtThePromptOrPickedFromTheList()
        {
            var box = OpenCashbox();
            var cashOut = CashOut(box);
            cashOut.SendMessage("OnSelectPaymentType", "Mobile");
            cashOut.OnEnterSum();
            Answer(Constants.DialogOkayButton, "15");
            var picker = Session.Mobiles.Length > 0;
            cashOut.OnSelectNumber();
            if (picker)
            {
                NativePicker.Instance.Pick(-1);
            }
            // A number typed with a leading 8 and spaces or hyphens is shown with +7 in its place:
            // 8 912 000-11-22 becomes +7 (912) 000-11-22.
            Answer(Constants.DialogOkayButton, "8 912 000-11-22");
            Assert.Equal("+7 (912) 000-11-22", cashOut.requisitesLabel.text);
            Assert.True(cashOut.applyButton.isEnabled);
            cashOut.OnSelectNumber();
            // The typed number is now in the list too, and picking it keeps apply enabled.
            NativePicker.Instance.Pick(Array.IndexOf(NativePicker.Instance.Items, "+7 (912) 000-11-22"));
            Assert.True(cashOut.applyButton.isEnabled);

            cashOut.applyButton.SendMessage("OnClick");
            Assert.True(Loop.Until(() => box.HistoryContainer.activeSelf && Idle() && HistoryRows(box).Length == 1));
            Assert.Equal(985, Session.Balance);
            // 985 is the 15 taken off; the history shows the number as plain digits with the
            // country code.
            Assert.Equal("Cash-out, Mobile account\n[A8E0FBFF][sub]+79120001122[/sub][-]", Text(HistoryRows(box)[0], "OperationWithIcons"));
        }

        [Fact]
        public void CashOutRefusesSumsOutsideItsRangeAndNumbersOrNamesOfTheWrongForm()
        {
            var box = OpenCashbox();
            var cashOut = CashOut(box);
            cashOut.OnEnterSum();
            // 19 is below and 1001 above the card cash-out range; each is refused and the sum left
            // empty, with the prompt still open for the next answer.
            foreach (var sum in new[] { "19", "1001" })
            {
                Answer(Constants.DialogOkayButton, sum);
                Assert.Equal(Constants.CashBoxOutSumErrorMessage, PhoneUtils.LastToast);
                Assert.Equal(string.Empty, cashOut.sumLabel.text);
            }
            Answer(Constants.DialogCancelButton);

            cashOut.OnSelectNumber();
            // Eight digits are too few for a card number.
            Answer(Constants.DialogOkayButton, "4111 1111");
            Assert.Equal(Constants.DefaultErrorMessage, PhoneUtils.LastToast);
            // Hyphens are dropped and the sixteen digits regrouped by four.
            Answer(Constants.DialogOkayButton, "4111-1111-1111-1111");
            Assert.Equal("4111 1111 1111 1111", cashOut.numberLabel.text);
            cashOut.OnEnterCardholder();
            // A single name is refused; spaces at the ends and between words are trimmed, the
            // apostrophe kept and the whole put in capitals.
            Answer(Constants.DialogOkayButton, "ivan");
            Assert.Equal(string.Empty, cashOut.cardholderLabel.text);
            Answer(Constants.DialogOkayButton, "  ivan   o'petrov ");
            Assert.Equal("IVAN O'PETROV", cashOut.cardholderLabel.text);

            cashOut.SendMessage("OnSelectPaymentType", "QIWI");
            var picker = Session.Mobiles.Length > 0;
            cashOut.OnSelectNumber();
            if (picker)
            {
                NativePicker.Instance.Pick(-1);
            }
            // Five digits are no phone number for QIWI.
            Answer(Constants.DialogOkayButton, "12345");
            Assert.Equal(Constants.PhoneFieldError, PhoneUtils.LastToast);
            Answer(Constants.DialogCancelButton);

            // The server refuses what the screen would not send, with the message the code shows.
            ServerHelper.CashierOut("qiwi", "79120001122", 501, "USD");
            Assert.True(Loop.Until(() => PhoneUtils.LastToast == "The sum must be from 10 to 500 USD"));
            // Taking all 1000 by card first, then asking 10 more by QIWI, gives the server's
            // not-enough-money message.
            ServerHelper.CashierOutVisa("cc", "4111111111111111", 1000, "USD", "IVAN PETROV", () => ServerHelper.CashierOut("qiwi", "79120001122", 10, "USD"));
            Assert.True(Loop.Until(() => PhoneUtils.LastToast == "Not enough money on the account"));
        }

        [Fact]
        public void HistoryPagesGoNextPreviousFirstAndLastWithinTheirBounds()
        {
            var box = OpenCashbox();
            // CashIn only closes the bonus popup here; its result is not needed.
            CashIn(box);
            // Nine cash-outs of 10 to 18, each awaited so they are made in order.
            for (int i = 0; i < 9; i++)
            {
                var done = false;
                ServerHelper.CashierOut("qiwi", "79120001122", 10 + i, "USD", () => done = true);
                Assert.True(Loop.Until(() => done));
            }
            box.SwitchContainer("HistoryContainer");
            var history = box.HistoryContainer.GetComponent<CashHistoryController>();
            var page = history.navigation.transform.Find("CurrentPage").GetComponent<UILabel>();
            Assert.True(Loop.Until(() => Idle() && history.navigation.activeSelf));
            // Nine rows in three pages means four a page: 18 to 15, 14 to 11, then 10 alone.
            Assert.Equal("3", history.navigation.transform.Find("TotalPages").GetComponent<UILabel>().text);

            Action<string, string, string> go = (move, expected, topSum) =>
            {
                history.SendMessage(move);
                Assert.True(Loop.Until(Idle));
                Assert.Equal(expected, page.text);
                Assert.Equal(topSum, Text(HistoryRows(box)[0], "Sum"));
            };
            // Each move is checked by the page number and the sum on top; Previous on the first
            // page and Next on the last stay where they are.
            go("PreviousPage", "1", "18");
            go("NextPage", "2", "14");
            go("LastPage", "3", "10");
            Assert.Single(HistoryRows(box));
            go("NextPage", "3", "10");
            go("FirstPage", "1", "18");
            Assert.Equal(4, HistoryRows(box).Length);
        }

        [Fact]
        public void BankruptWithRealMoneyOffersTheCashbox()
        {
            NewPlayer();
            OnlineSlotTests.OpenOnlineSlot("fruit");
            PopupManager.CloseAllPopups();
            var drained = false;
            // Taking the whole 1000 by card and then reloading the balance leaves the real account
            // at 0.
            ServerHelper.CashierOutVisa("cc", "4111111111111111", 1000, "USD", "IVAN PETROV", () => ServerHelper.GetBalance(() => drained = true));
            Assert.True(Loop.Until(() => drained));
            Assert.Equal(0, Session.Balance);

            // A spin with nothing to bet opens the bankrupt popup in its real-money form, whose
            // cashier button opens the cashbox.
            SlotTests.Press("SpinMessage");
            Assert.True(Loop.Until(() => PopupManager.IsPopupOpened("Bankrupt")));
            var bankrupt = Object.FindObjectOfType<BankruptPopupController>();
            Player.Frame();
            Assert.True(bankrupt.RealContainer.activeSelf);
            Assert.False(bankrupt.FunContainer.activeSelf);
            bankrupt.OpenCashier();
            Assert.True(PopupManager.IsPopupOpened("CashboxPopup"));
        }
    }
}
