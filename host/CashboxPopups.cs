// The cashbox, the bonus popups, the demo cashier, the bankrupt and not-enough-money popups as their prefabs would hold
// them: the controllers with their serialized fields, and the children the code finds by name. While a
// popup is open, its buttons are typed words of the scene (PopupWords); `show` prints what the open
// ones display, and `ok [text]`, `cancel` and `pick N` answer the device's dialogs and pickers.
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Server;
using UI.Cashbox;
using UnityEngine;

namespace Host
{
    public static class CashboxPopups
    {
        /// <summary>
        /// The tab names double as the toggles' object names. Show indexes this array by the
        /// integer value of the cash-in controller's current payment type to name the tab.
        /// </summary>
        private static readonly string[] Tabs = { "CreditCard", "QIWI", "Mobile" };

        /// <summary>
        /// Each part below is a child named name carrying a component of type T, which Add returns.
        /// </summary>
        private static T Add<T>(GameObject parent, string name) where T : Component
        {
            return Scenes.Child(parent, name).AddComponent<T>();
        }

        private static UILabel Label(GameObject parent, string name)
        {
            return Add<UILabel>(parent, name);
        }

        private static PaymentType Tab(string word)
        {
            // Only the exact lowercase words qiwi and mobile choose those types; any other word,
            // the empty one included, gives CreditCard.
            return word == "qiwi" ? PaymentType.QIWI : word == "mobile" ? PaymentType.Mobile : PaymentType.CreditCard;
        }

        [Prefab("Prefabs/Popup/CashboxPopup")]
        private static GameObject Cashbox()
        {
            var root = new GameObject("CashboxPopup");
            var box = root.AddComponent<CashboxController>();
            // The bonus popup controller shares the root with the cashbox controller.
            root.AddComponent<BonusPopupController>();
            box.MainBackground = Add<UI2DSprite>(root, "MainBackground");
            box.AdditionalBackground = Add<UISprite>(root, "AdditionalBackground");

            box.CashInContainer = Scenes.Child(root, "CashInContainer");
            var cashIn = box.CashInContainer.AddComponent<CashInController>();
            // One toggle per tab, named and ordered as in Tabs.
            cashIn.PaymentTypeToggles = Tabs.Select(tab => Add<UIToggle>(box.CashInContainer, tab)).ToArray();
            // Six sum toggles named 0 to 5, each with a Label child that Show reads; the sum word
            // takes these same numbers as indexes.
            cashIn.sumsToggles = Enumerable.Range(0, 6).Select(i =>
            {
                var toggle = Add<UIToggle>(box.CashInContainer, i.ToString());
                Label(toggle.gameObject, "Label");
                return toggle;
            }).ToArray();
            // Each tab and currency pair gets five default sums.
            cashIn.defaultSumsCreditCardUSD = new[] { 10, 25, 50, 100, 250 };
            cashIn.defaultSumsCreditCardRUB = new[] { 300, 750, 1500, 3000, 7500 };
            cashIn.defaultSumsQiwiUSD = new[] { 10, 20, 50, 100, 200 };
            cashIn.defaultSumsQiwiRUB = new[] { 300, 600, 1500, 3000, 6000 };
            cashIn.defaultSumsMobileUSD = new[] { 10, 20, 30, 50, 100 };
            cashIn.defaultSumsMobileRUB = new[] { 300, 600, 900, 1500, 3000 };
            cashIn.cardNumberLabel = Scenes.Child(box.CashInContainer, "CardNumberTitle");
            cashIn.phoneNumberLabel = Scenes.Child(box.CashInContainer, "PhoneNumberTitle");
            cashIn.numberInput = Label(box.CashInContainer, "Number");
            cashIn.paymentUrl = Add<OpenUrlController>(box.CashInContainer, "PaymentUrl");
            cashIn.applyCollider = Add<BoxCollider>(box.CashInContainer, "Apply");

            box.CashOutContainer = Scenes.Child(root, "CashOutContainer");
            var cashOut = box.CashOutContainer.AddComponent<CashOutController>();
            // The cash-out part gets a reference back to the cashbox controller.
            cashOut.cashboxController = box;
            cashOut.toggles = Tabs.Select(tab => Add<UIToggle>(box.CashOutContainer, tab)).ToList();
            cashOut.sumLabel = Label(box.CashOutContainer, "Sum");
            cashOut.numberContainer = Scenes.Child(box.CashOutContainer, "NumberContainer");
            cashOut.numberLabel = Label(cashOut.numberContainer, "Number");
            cashOut.cardholderContainer = Scenes.Child(box.CashOutContainer, "CardholderContainer");
            cashOut.cardholderLabel = Label(cashOut.cardholderContainer, "Cardholder");
            cashOut.requisitesContainer = Scenes.Child(box.CashOutContainer, "RequisitesContainer");
            cashOut.requisitesLabel = Label(cashOut.requisitesContainer, "Requisites");
            cashOut.profileFilledLabel = Label(box.CashOutContainer, "ProfileFilled");
            cashOut.emailConfirmLabel = Label(box.CashOutContainer, "EmailConfirm");
            cashOut.acceptAgreementCheckbox = Add<UIToggle>(box.CashOutContainer, "AcceptAgreement");
            cashOut.applyButton = Add<UIButton>(box.CashOutContainer, "Apply");

            box.HistoryContainer = Scenes.Child(root, "HistoryContainer");
            var history = box.HistoryContainer.AddComponent<CashHistoryController>();
            // The rows come from the path that HistoryRow's Prefab attribute names.
            history.historyItemGO = (GameObject)Resources.Load("Prefabs/Cashbox/HistoryRow");
            history.contentGrid = Add<UIGrid>(box.HistoryContainer, "Grid");
            history.navigation = Scenes.Child(box.HistoryContainer, "Navigation");
            // The page labels are not handed to the controller; Show finds them by these names
            // under Navigation.
            Label(history.navigation, "CurrentPage");
            Label(history.navigation, "TotalPages");
            history.operationsHistoryTable = Scenes.Child(box.HistoryContainer, "Table");

            // cashInShown reads the cash-in container's own active flag. The tab, sum, number and
            // pay words go to cash-in when it is on, and to cash-out otherwise, even while history
            // is shown.
            Func<bool> cashInShown = () => box.CashInContainer.activeSelf;
            PopupWords.Add(root, new Dictionary<string, Action<string>>
            {
                ["cashin"] = word => box.SwitchContainer("CashInContainer"),
                ["cashout"] = word => box.SwitchContainer("CashOutContainer"),
                ["history"] = word => box.SwitchContainer("HistoryContainer"),
                // A tab's toggle sends its name, as the tab buttons do.
                ["tab"] = word => (cashInShown() ? (Component)cashIn : cashOut).SendMessage("OnSelectPaymentType", Tab(word).ToString()),
                ["sum"] = word =>
                {
                    if (cashInShown())
                    {
                        // The word is the toggle index from 0 to 5: sum 2 turns the third toggle
                        // on and passes 2 to OnSelectDefaultSum. int.Parse throws on a word that
                        // is not a number, and the indexer throws outside the six toggles.
                        cashIn.sumsToggles[int.Parse(word)].value = true;
                        cashIn.OnSelectDefaultSum(word);
                    }
                    else
                    {
                        // On the cash-out side the word is ignored and the controller's sum entry
                        // opens.
                        cashOut.OnEnterSum();
                    }
                },
                ["number"] = word =>
                {
                    if (cashInShown())
                    {
                        cashIn.OnSelectNumber();
                    }
                    else
                    {
                        cashOut.OnSelectNumber();
                    }
                },
                ["cardholder"] = word => cashOut.OnEnterCardholder(),
                ["pay"] = word =>
                {
                    if (cashInShown())
                    {
                        cashIn.OnConfirmPayment();
                    }
                    else
                    {
                        // Cash-out payment goes through the Apply button's OnClick message, not a
                        // direct call, and reaches OnApplyClick through the onClick entry added
                        // below.
                        cashOut.applyButton.SendMessage("OnClick");
                    }
                },
                ["page"] = word => history.SendMessage(word == "next" ? "NextPage" : word == "prev" ? "PreviousPage" : word == "first" ? "FirstPage" : "LastPage"),
                ["delete"] = word =>
                {
                    // A row's delete button is there only while its cash-out waits.
                    var row = history.contentGrid.transform.GetChild(int.Parse(word) - 1).GetComponent<CashHistoryItemController>();
                    // While the cancel button is inactive, the word does nothing.
                    if (row.cancelButton.activeSelf)
                    {
                        row.OnDeleteItem();
                    }
                },
                ["bonuses"] = word => PopupManager.Open("BonusItemsPopup"),
                ["close"] = word => PopupManager.Close("CashboxPopup"),
            });
            // This entry is added after the word table is built, and the pay word relies on it for
            // cash-out.
            cashOut.applyButton.onClick.Add(new EventDelegate(cashOut.OnApplyClick));
            return root;
        }

        [Prefab("Prefabs/Cashbox/HistoryRow")]
        private static GameObject HistoryRow()
        {
            // The child names here are the ones Show looks up in each row: OperationWithIcons,
            // Operation, Sum, Bonus, Date, Status and Cancel.
            var row = new GameObject("HistoryRow");
            row.AddComponent<UIWidget>();
            var item = row.AddComponent<CashHistoryItemController>();
            item.itemNumber = Label(row, "Number");
            item.directionSprite = Add<UISprite>(row, "Direction");
            item.methodSprite = Add<UISprite>(row, "Method");
            item.itemOperationTypeIcons = Label(row, "OperationWithIcons");
            item.itemOperationType = Label(row, "Operation");
            item.itemSum = Label(row, "Sum");
            item.itemBonus = Label(row, "Bonus");
            item.itemDate = Label(row, "Date");
            item.itemStatus = Label(row, "Status");
            item.cancelButton = Scenes.Child(row, "Cancel");
            return row;
        }

        [Prefab("Prefabs/Popup/QiwiPopup")]
        private static GameObject Qiwi()
        {
            var root = new GameObject("QiwiPopup");
            var qiwi = root.AddComponent<QiwiPopupController>();
            qiwi.sumLabel = Label(root, "Sum");
            qiwi.phoneNumberLabel = Label(root, "PhoneNumber");
            // This popup has only the close word, plus the shared words that PopupWords.Add fills
            // in.
            PopupWords.Add(root, new Dictionary<string, Action<string>> { ["close"] = word => PopupManager.Close("QiwiPopup") });
            return root;
        }

        [Prefab("Prefabs/Popup/BonusPopupTemplate")]
        private static GameObject BonusPopup()
        {
            var root = new GameObject("BonusPopupTemplate");
            var popup = root.AddComponent<RealBonusPopupController>();
            popup.BgTexture = Add<UITexture>(root, "Background");
            popup.RemainingTimeContainer = Scenes.Child(root, "RemainingTime");
            popup.HoursLabel = Label(popup.RemainingTimeContainer, "Hours");
            popup.MinutesLabel = Label(popup.RemainingTimeContainer, "Minutes");
            popup.SecondsLabel = Label(popup.RemainingTimeContainer, "Seconds");
            // The remaining-time block starts hidden; Show prints hours, minutes and seconds only
            // while it is active.
            popup.RemainingTimeContainer.SetActive(false);
            // Both sums are kept. Show prints the USD one when the session's IsUSD is set and the
            // RUB one otherwise.
            popup.AdditionalSumBucks = Label(root, "SumUSD").gameObject;
            popup.AdditionalSumRub = Label(root, "SumRUB").gameObject;
            PopupWords.Add(root, new Dictionary<string, Action<string>>
            {
                ["getbonus"] = word => popup.GetBonus(),
                ["close"] = word => PopupManager.Close("BonusPopupTemplate"),
            });
            return root;
        }

        [Prefab("Prefabs/Popup/BonusItemsPopup")]
        private static GameObject BonusItems()
        {
            var root = new GameObject("BonusItemsPopup");
            var popup = root.AddComponent<BonusItemsPopupController>();
            // Four row slots, Row1 to Row4; Show reads the first child of each slot that has one.
            popup.Rows = Enumerable.Range(1, 4).Select(i => Scenes.Child(root, "Row" + i).transform).ToList();
            popup.Row = (GameObject)Resources.Load("Prefabs/Cashbox/BonusRow");
            popup.Navigation = Scenes.Child(root, "Navigation");
            Label(popup.Navigation, "CurrentPage");
            Label(popup.Navigation, "TotalPages");
            popup.Navigation.SetActive(false);
            PopupWords.Add(root, new Dictionary<string, Action<string>>
            {
                ["page"] = word => root.SendMessage(word == "next" ? "NextPage" : word == "prev" ? "PreviousPage" : word == "first" ? "FirstPage" : "LastPage"),
                ["close"] = word => PopupManager.Close("BonusItemsPopup"),
            });
            return root;
        }

        [Prefab("Prefabs/Cashbox/BonusRow")]
        private static GameObject BonusRow()
        {
            var row = new GameObject("BonusRow");
            row.AddComponent<UIWidget>();
            for (int i = 1; i <= 5; i++)
            {
                // Cells 1 to 5 are plain labels.
                Label(row, "Cell" + i);
            }
            var cell6 = Scenes.Child(row, "Cell6");
            // Percentage and Link both start hidden; Show prints Percentage when it is active and
            // Link otherwise.
            Label(cell6, "Percentage").gameObject.SetActive(false);
            var link = Label(cell6, "Link");
            link.gameObject.AddComponent<OpenUrlController>();
            link.gameObject.SetActive(false);
            return row;
        }

        [Prefab("Prefabs/Popup/GetBonusPopup")]
        private static GameObject GetBonus()
        {
            var root = new GameObject("GetBonusPopup");
            var popup = root.AddComponent<GetBonusPopupController>();
            popup.textLabel = Label(root, "Text");
            popup.sumLabel = Label(root, "Sum");
            // The popup's text names the bonus through a localized text that the stand-in does not hold.
            Debug.Log("[Popup] GetBonusPopup: " + SessionData.Instance.ReceivedBonus);
            root.AddComponent<PopupText>();
            // Both words close the popup through its controller.
            PopupWords.Add(root, new Dictionary<string, Action<string>> { ["close"] = word => popup.Close(), ["getbonus"] = word => popup.Close() });
            return root;
        }

        [Prefab("Prefabs/Popup/DemoCashier")]
        private static GameObject DemoCashier()
        {
            var root = new GameObject("DemoCashier");
            var cashier = root.AddComponent<DemoCashierController>();
            // Each coin pack's buy button passes its coins.
            PopupWords.Add(root, new Dictionary<string, Action<string>>
            {
                ["buy"] = word => cashier.PerformPurchase(word),
                ["close"] = word => PopupManager.Close("DemoCashier"),
            });
            return root;
        }

        [Prefab("Prefabs/Popup/Bankrupt")]
        private static GameObject Bankrupt()
        {
            var root = new GameObject("Bankrupt");
            var popup = root.AddComponent<BankruptPopupController>();
            popup.FunContainer = Scenes.Child(root, "Fun");
            popup.FunBankruptLabel = Label(popup.FunContainer, "Money");
            popup.RealContainer = Scenes.Child(root, "Real");
            PopupWords.Add(root, new Dictionary<string, Action<string>>
            {
                ["cashier"] = word => HallScene.Click(popup.RealContainer, popup.OpenCashier),
                ["democashier"] = word => HallScene.Click(popup.FunContainer, popup.OpenDemoCashier),
                ["hall"] = word => popup.OpenGamehall(),
                ["close"] = word => PopupManager.Close("Bankrupt"),
            });
            return root;
        }

        [Prefab("Prefabs/Popup/NotEnoughMoney")]
        private static GameObject NotEnoughMoney()
        {
            var root = new GameObject("NotEnoughMoney");
            // Continue's onClick runs the controller's ContinueSpin, and Close closes through
            // ClosePopup. No PopupWords are added, so these buttons have no words of their own.
            EventDelegate.Add(Add<UIButton>(root, "Continue").onClick, root.AddComponent<NotEnoughMoneyController>().ContinueSpin);
            Add<UIButton>(root, "Close").gameObject.AddComponent<ClosePopup>();
            return root;
        }

        private static object Private(object target, string field)
        {
            // Reads a non-public instance field by name from the object's runtime type. GetField
            // returns null for a missing name, and the GetValue call then throws.
            return target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);
        }

        // What the open popups show.
        public static void Show()
        {
            var session = SessionData.Instance;
            // The balance is printed first, whether or not any popup is open.
            Debug.Log(string.Format("[Show] Balance {0}", StringUtil.FormatMoney(session.Balance)));
            var cashIn = UnityEngine.Object.FindObjectOfType<CashInController>();
            if (cashIn != null && cashIn.gameObject.activeInHierarchy)
            {
                // The tab and its chosen sum, as the toggles of a group show them.
                var tab = (int)Private(cashIn, "currentPaymentType");
                var chosen = ((int[])Private(cashIn, "sumIndexes"))[tab];
                var sums = cashIn.sumsToggles.Select((t, i) => (i == chosen ? "*" : "") + i + ":" + t.transform.Find("Label").GetComponent<UILabel>().text);
                Debug.Log(string.Format("[Show] Cash in, tab {0}: sums {1}; number [{2}]", Tabs[tab], string.Join(" ", sums), cashIn.numberInput.text));
            }
            var cashOut = UnityEngine.Object.FindObjectOfType<CashOutController>();
            if (cashOut != null && cashOut.gameObject.activeInHierarchy)
            {
                Debug.Log(string.Format("[Show] Cash out: sum [{0}] card [{1}] cardholder [{2}] mobile [{3}]; {4}, {5}; apply {6}", cashOut.sumLabel.text, cashOut.numberLabel.text,
                    cashOut.cardholderLabel.text, cashOut.requisitesLabel.text, cashOut.profileFilledLabel.text, cashOut.emailConfirmLabel.text, cashOut.applyButton.isEnabled ? "on" : "off"));
            }
            var history = UnityEngine.Object.FindObjectOfType<CashHistoryController>();
            if (history != null && history.gameObject.activeInHierarchy)
            {
                // The total page count comes from the TotalPages label only while navigation is
                // shown; otherwise it prints as 1.
                var navigation = history.navigation.transform;
                Debug.Log(string.Format("[Show] History page {0} of {1}", navigation.Find("CurrentPage").GetComponent<UILabel>().text,
                    history.navigation.activeSelf ? navigation.Find("TotalPages").GetComponent<UILabel>().text : "1"));
                var number = 0;
                // Enumerating a Transform gives its children in order, so the numbers printed here
                // match those the delete word takes.
                foreach (Transform row in history.contentGrid.transform)
                {
                    number++;
                    Func<string, string> text = name => row.Find(name).GetComponent<UILabel>().text;
                    // Line breaks in the icon text become spaces so each row stays on one log
                    // line; (delete) marks a row whose cancel button is active.
                    Debug.Log(string.Format("[Show]   {0}. {1}{2} {3} bonus {4} {5} [{6}]{7}", number, text("OperationWithIcons").Replace("\n", " "), text("Operation"),
                        text("Sum"), text("Bonus"), text("Date"), text("Status"), row.Find("Cancel").gameObject.activeSelf ? " (delete)" : ""));
                }
            }
            var items = UnityEngine.Object.FindObjectOfType<BonusItemsPopupController>();
            // Unlike the cashbox parts above, this popup and the ones after it are printed
            // whenever their controller exists, with no active check.
            if (items != null)
            {
                foreach (var row in items.Rows.Where(r => r.childCount > 0).Select(r => r.GetChild(0)))
                {
                    var cells = Enumerable.Range(1, 5).Select(i => row.Find("Cell" + i).GetComponent<UILabel>().text);
                    var more = row.Find("Cell6/Percentage").gameObject.activeSelf ? row.Find("Cell6/Percentage") : row.Find("Cell6/Link");
                    Debug.Log(string.Format("[Show] Bonus: {0} | {1}", string.Join(" | ", cells), more.GetComponent<UILabel>().text));
                }
            }
            var bonus = UnityEngine.Object.FindObjectOfType<RealBonusPopupController>();
            if (bonus != null)
            {
                var time = bonus.RemainingTimeContainer.activeSelf ? string.Format(" time left {0}:{1}:{2}", bonus.HoursLabel.text, bonus.MinutesLabel.text, bonus.SecondsLabel.text) : "";
                // The popup is named by the session's BonusSysNameToShow, not by anything on the
                // popup.
                Debug.Log(string.Format("[Show] Bonus popup {0}: sum {1}{2}", session.BonusSysNameToShow, session.IsUSD ? bonus.AdditionalSumBucks.GetComponent<UILabel>().text
                    : bonus.AdditionalSumRub.GetComponent<UILabel>().text, time));
            }
            var bankrupt = UnityEngine.Object.FindObjectOfType<BankruptPopupController>();
            if (bankrupt != null)
            {
                // An active fun container prints the demo money and the democashier word;
                // otherwise the real side's cashier and hall.
                Debug.Log(bankrupt.FunContainer.activeSelf ? "[Show] Bankrupt: demo money " + bankrupt.FunBankruptLabel.text + " (democashier)" : "[Show] Bankrupt: cashier, hall");
            }
            var qiwi = UnityEngine.Object.FindObjectOfType<QiwiPopupController>();
            if (qiwi != null)
            {
                Debug.Log(string.Format("[Show] QIWI invoice: {0} to {1}", qiwi.sumLabel.text, qiwi.phoneNumberLabel.text));
            }
        }
    }

    /// <summary>
    /// The typed words of an open popup, with those for the device's dialogs and pickers: they join the
    /// scene's while the popup is up.
    /// </summary>
    public class PopupWords : MonoBehaviour
    {
        /// <summary>
        /// Every PopupWords still open, in the order added, shared by all popups. Add and OnDestroy
        /// use it to tell the scene's own words from those of popups.
        /// </summary>
        private static readonly List<PopupWords> open = new List<PopupWords>();

        /// <summary>
        /// This popup's word table, after Add has filled in the shared words.
        /// </summary>
        private Dictionary<string, Action<string>> words;

        // The scene's words that this popup's words took over.
        private readonly Dictionary<string, Action<string>> shadowed = new Dictionary<string, Action<string>>();

        public static void Add(GameObject popup, Dictionary<string, Action<string>> words)
        {
            // TryAdd keeps a popup's own entry for a shared word, so these four only fill gaps;
            // show always prints through CashboxPopups.Show.
            words.TryAdd("show", word => CashboxPopups.Show());
            words.TryAdd("ok", word => NativeDialogs.Instance.Press(Constants.DialogOkayButton, word));
            words.TryAdd("cancel", word =>
            {
                // cancel closes an open picker first; only with no picker open does it press the
                // dialog's cancel button.
                if (NativePicker.Instance.IsOpen)
                {
                    NativePicker.Instance.Cancel();
                }
                else
                {
                    NativeDialogs.Instance.Press(Constants.DialogCancelButton);
                }
            });
            // pick passes the number to the picker as typed, parsed as a long; a word that is not
            // a number throws.
            words.TryAdd("pick", word => NativePicker.Instance.Pick(long.Parse(word)));
            var added = popup.AddComponent<PopupWords>();
            added.words = words;
            // The new popup joins open before its words are installed, so the check below also
            // sees its own table.
            open.Add(added);
            foreach (var word in words)
            {
                Action<string> press;
                // A scene word is saved only when its action belongs to no open popup. Example:
                // the scene's close is saved when the cashbox opens. If the bonus items popup then
                // opens over it, the cashbox's close found there is replaced but not saved.
                if (Scenes.Buttons.TryGetValue(word.Key, out press) && !open.Any(other => other.words.ContainsValue(press)))
                {
                    added.shadowed[word.Key] = press;
                }
                // The popup's action replaces whatever held the word, so the latest popup wins
                // each word.
                Scenes.Buttons[word.Key] = word.Value;
            }
        }

        // The popup's words go; a word it had taken over from a popup still open is that one's again, and
        // one it had taken over from the scene comes back (or waits for the open popup that holds it now).
        private void OnDestroy()
        {
            // This popup leaves open first, so the restoring steps below no longer see it.
            open.Remove(this);
            foreach (var word in words)
            {
                Action<string> press;
                // A word is removed only if it still maps to this popup's action; if a later popup
                // took the word over, that popup keeps it.
                if (Scenes.Buttons.TryGetValue(word.Key, out press) && press == word.Value)
                {
                    Scenes.Buttons.Remove(word.Key);
                }
            }
            // Freed words go back to open popups. Where several share a word, the earliest opened
            // one in the list gets it, since later ones find the key already taken.
            foreach (var word in open.SelectMany(popup => popup.words).Where(word => !Scenes.Buttons.ContainsKey(word.Key)))
            {
                Scenes.Buttons[word.Key] = word.Value;
            }
            foreach (var word in shadowed)
            {
                // A saved scene word passes to the last opened popup that still has that word,
                // which keeps its own saved entry if it has one; only when no open popup has the
                // word does the scene get it back. Example: the cashbox closes while the bonus
                // items popup stays, so the scene's close moves to that popup's saved table and
                // returns when it closes.
                var holder = open.LastOrDefault(popup => popup.words.ContainsKey(word.Key));
                if (holder != null)
                {
                    holder.shadowed.TryAdd(word.Key, word.Value);
                }
                else
                {
                    Scenes.Buttons.TryAdd(word.Key, word.Value);
                }
            }
        }
    }
}
