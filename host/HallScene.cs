// The game halls as their scene files would hold them: the hall controller on "UI Root (2D)", the top
// bar added by AddTopBar, and the slots. Gamehall: the SlotsList carousel (its grid, arrows and
// position label) that fills itself from the slot item prefab. GamehallDemo: one item per slot with its
// slot id, and the free-coins timer and button. The download dialogs and the back key's Logout are
// popup prefabs.
// Typed words: slots, next, prev, play, demo, download, yes; in the demo hall play N and bonus.
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Server;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Builds in code the objects the two game halls and their popups need, and maps typed words to
    /// what the halls' buttons would do. Each Scene builder fills the shared buttons dictionary and
    /// sets Scenes.Ready, while each Prefab builder returns a fresh object for the resource paths
    /// its attributes name. SlotItem and DownloadDialog build the objects that the real hall's list
    /// and its yes word look for. Click is the single gate for taps, used here and by RiskScene.
    /// PrintReal and PrintDemo log what each slot item currently shows.
    /// </summary>
    public static class HallScene
    {
        [Scene("Gamehall")]
        private static void BuildReal(Dictionary<string, Action<string>> buttons)
        {
            Scenes.PopupRoot();
            new GameObject("Top").AddComponent<AddTopBar>();
            new GameObject("UI Root (2D)").AddComponent<GameHallController>();

            // The list gets soft clipping, vertical scrolling, a collider and a Grid child, and
            // SlotsList is added only after the grid, both arrows and the SlotPosition label
            // already exist.
            var listObject = new GameObject("SlotsList") { tag = "SlotsList" };
            listObject.AddComponent<UIPanel>().clipping = UIDrawCall.Clipping.SoftClip;
            // The stand-in's grid lays the items out in a column, so the list scrolls vertically.
            listObject.AddComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
            listObject.AddComponent<BoxCollider>();
            Scenes.Child(listObject, "Grid").AddComponent<UIGrid>();
            var left = Arrow("LeftControl");
            var right = Arrow("RightControl");
            new GameObject("SlotPosition").AddComponent<UILabel>();
            var list = listObject.AddComponent<SlotsList>();
            list.showSlotPosition = true;
            // This path is the one SlotItem's Prefab attribute declares below.
            list.SlotItemPrefab = Resources.Load<GameObject>("Prefabs/Gamehall/SlotItem");

            // Yields null while the list is unfilled or empty, otherwise the item at the list's
            // current position, so with three slots at position 1 it is the second item's actions;
            // callers use ?. so a missing item hands Click a null button, which it refuses.
            Func<SlotItemActions> centred = () => list.slots == null || list.slots.Count == 0 ? null
                : list.slots[list.GetCurrentPosition()].GetComponent<SlotItemActions>();
            // The real hall counts as ready once the SystemPreloader popup is closed and no slot
            // item shows its progress bar; a list not yet filled counts as ready.
            Scenes.Ready = () => !PopupManager.IsPopupOpened("SystemPreloader") && (list.slots == null || list.slots.All(s => !s.GetComponent<SlotItemActions>().ProgressBar.activeSelf));
            buttons["slots"] = word => PrintReal(list);
            buttons["next"] = word => Click(right, list.NextSlot);
            buttons["prev"] = word => Click(left, list.PreviousSlot);
            // Click refuses the null button it gets when no item is centred, so the second
            // centred() call inside the action runs only after the first one found an item.
            buttons["play"] = word => Click(centred()?.PlayButton, () => centred().PlayReal());
            buttons["demo"] = word => Click(centred()?.DemoButton, () => centred().PlayFun());
            buttons["download"] = word =>
            {
                var item = centred();
                // A shown update button wins: the same word updates the slot when UpdateButton is
                // active in the hierarchy and only otherwise tries DownloadButton.
                if (item != null && item.UpdateButton.activeInHierarchy)
                {
                    Click(item.UpdateButton, item.UpdateSlot);
                }
                else
                {
                    Click(item?.DownloadButton, () => item.DownloadSlot());
                }
            };
            // The dialog is found by the name an instantiated clone carries, and Click logs and
            // does nothing when no such dialog is open.
            buttons["yes"] = word => Click(GameObject.Find("DownloadSlot(Clone)"), () => GameObject.Find("DownloadSlot(Clone)").GetComponent<DownloadSlotController>().StartDownload());
        }

        [Scene("GamehallDemo")]
        private static void BuildDemo(Dictionary<string, Action<string>> buttons)
        {
            Scenes.PopupRoot();
            new GameObject("Top").AddComponent<AddTopBar>();
            // The demo controller takes its Timer label and BonusButton as children of the UI
            // root, which PrintDemo and the bonus word read back.
            var root = new GameObject("UI Root (2D)");
            var hall = root.AddComponent<GameHallControllerDemo>();
            hall.TimerLabel = Scenes.Child(root, "Timer").AddComponent<UILabel>();
            hall.BonusButton = Scenes.Child(root, "BonusButton");

            // The items sit in the scene, each with its slot id.
            var grid = new GameObject("Slots");
            // Items follow SessionData's slot order; each item's list index becomes its ItemIndex
            // and, plus one, the number that play accepts.
            var items = new List<SlotItemActionsDemo>();
            foreach (var slot in SessionData.Instance.SlotList)
            {
                // Each item is a child of Slots named by its slot id.
                var item = Scenes.Child(grid, slot.Id);
                var actions = item.AddComponent<SlotItemActionsDemo>();
                actions.SlotId = slot.Id;
                actions.Icon = Scenes.Child(item, "Icon").AddComponent<UI2DSprite>();
                actions.ProgressBar = Progress(item);
                var center = item.AddComponent<SlotItemCenterOnClick>();
                center.Item = item;
                // Read before the Add, so the first slot gets ItemIndex 0 and the third gets 2.
                center.ItemIndex = items.Count;
                items.Add(actions);
            }

            // The demo hall is ready once no item shows its progress bar; with no slots All is
            // true at once.
            Scenes.Ready = () => items.All(i => !i.ProgressBar.activeSelf);
            buttons["slots"] = word => PrintDemo(items, hall);
            buttons["play"] = word =>
            {
                int n;
                // A number in range picks by position, so with five items "play 2" takes items[1];
                // anything else, including "7" with five items, is looked up as a slot id, and no
                // match logs the hint.
                var item = int.TryParse(word, out n) && n >= 1 && n <= items.Count ? items[n - 1] : items.FirstOrDefault(i => i.SlotId == word);
                if (item == null)
                {
                    Debug.Log("[Hall] Play which slot? play 1.." + items.Count + " or play <id>");
                    return;
                }
                // The demo play is called directly, without Click, so it does not depend on any
                // button being shown.
                item.PlayFun();
            };
            // Going through Click, bonus is refused while BonusButton is hidden.
            buttons["bonus"] = word => Click(hall.BonusButton, hall.GetBonus);
            buttons["yes"] = word => Click(GameObject.Find("DownloadSlotDemo(Clone)"), () => GameObject.Find("DownloadSlotDemo(Clone)").GetComponent<DownloadSlotController>().StartDownload());
        }

        // The hall button of the top bar, which the slot scene offers too.
        public static void GoToHall()
        {
            var session = SessionData.Instance;
            // Only an online real-mode session uses the real top bar; offline real mode and the
            // demo both use TopBarDemo.
            if (session.IsRealMode && !session.IsOfflineMode)
            {
                TopBar.Instance.GoToGamehall();
            }
            else
            {
                TopBarDemo.Instance.GoToGamehall();
            }
        }

        [Prefab("Prefabs/Gamehall/SlotItem")]
        private static GameObject SlotItem()
        {
            var item = new GameObject("SlotItem");
            item.AddComponent<UIWidget>();
            item.AddComponent<SlotItemCenterOnClick>();
            var actions = item.AddComponent<SlotItemActions>();
            actions.Icon = Scenes.Child(item, "Icon").AddComponent<UI2DSprite>();
            actions.ProgressBar = Progress(item);
            actions.DownloadButton = Scenes.Child(item, "DownloadButton");
            actions.UpdateButton = Scenes.Child(item, "UpdateButton");
            actions.PlayButton = Scenes.Child(item, "PlayButton");
            actions.DemoButton = Scenes.Child(item, "DemoButton");
            actions.Soon = Scenes.Child(item, "Soon");
            actions.NewSlot = Scenes.Child(item, "NewSlot");
            // All six state objects start inactive; PrintReal lists only those that are active.
            foreach (var shown in new[] { actions.DownloadButton, actions.UpdateButton, actions.PlayButton, actions.DemoButton, actions.Soon, actions.NewSlot })
            {
                shown.SetActive(false);
            }
            return item;
        }

        /// <summary>
        /// One builder serves both download paths, and the object is named DownloadSlot for either.
        /// </summary>
        [Prefab("Prefabs/Popup/DownloadSlot"), Prefab("Prefabs/Popup/DownloadSlotDemo")]
        private static GameObject DownloadDialog()
        {
            var dialog = new GameObject("DownloadSlot");
            dialog.AddComponent<UIWidget>();
            var controller = dialog.AddComponent<DownloadSlotController>();
            controller.title = Scenes.Child(dialog, "Title").AddComponent<UILabel>();
            controller.description = Scenes.Child(dialog, "Description").AddComponent<UILabel>();
            dialog.AddComponent<PopupText>();
            return dialog;
        }

        [Prefab("Prefabs/Popup/NewLevelDemo")]
        private static GameObject NewLevelDemo()
        {
            var popup = new GameObject("NewLevelDemo");
            popup.AddComponent<UIWidget>();
            popup.AddComponent<UI.Gamehall.NewLevelDemoPopupController>().Body = Scenes.Child(popup, "Body").AddComponent<UILabel>();
            popup.AddComponent<PopupText>();
            return popup;
        }

        // The real level's popup; its close button (`tap Close`) also carries SetAutoplayButton, which
        // resumes an autoplay that the new level stopped.
        [Prefab("Prefabs/Popup/NewLevel")]
        private static GameObject NewLevel()
        {
            var popup = new GameObject("NewLevel");
            popup.AddComponent<UIWidget>();
            var controller = popup.AddComponent<UI.Gamehall.NewLevelPopupController>();
            // Five level icons load from Gamehall/level1 to Gamehall/level5, so list index 0 holds
            // level1.
            controller.LevelsIcons = Enumerable.Range(1, 5).Select(i => (Sprite)Resources.Load("Gamehall/level" + i, typeof(Sprite))).ToList();
            controller.NewLevelIcon = Scenes.Child(popup, "Icon").AddComponent<UI2DSprite>();
            controller.LevelName = Scenes.Child(popup, "LevelName").AddComponent<UILabel>();
            controller.BonusSum = Scenes.Child(popup, "BonusSum").AddComponent<UILabel>();
            var close = Scenes.Child(popup, "Close");
            // Close is registered as the button's onClick handler, and SetAutoplayButton sits on
            // that same object.
            EventDelegate.Add(close.AddComponent<UIButton>().onClick, controller.Close);
            close.AddComponent<SetAutoplayButton>();
            popup.AddComponent<PopupText>();
            return popup;
        }

        // The back key's popup: its quit button ends the program, its cancel closes it.
        [Prefab("Prefabs/Popup/Logout"), Prefab("Prefabs/Popup/LogoutDemo")]
        private static GameObject Logout()
        {
            var popup = new GameObject("Logout");
            // The .gameObject after AddComponent returns the Quit child, so AppQuitButton goes on
            // the object that carries the button.
            Scenes.Child(popup, "Quit").AddComponent<UIButton>().gameObject.AddComponent<AppQuitButton>();
            Scenes.Child(popup, "Cancel").AddComponent<UIButton>().gameObject.AddComponent<ClosePopup>();
            return popup;
        }

        // An arrow of the carousel; SlotsList turns it off at the ends of the list.
        private static GameObject Arrow(string name)
        {
            var arrow = new GameObject(name);
            arrow.AddComponent<UIButton>();
            // The collider is what SlotsList can disable, and Click then refuses the arrow.
            arrow.AddComponent<BoxCollider>();
            return arrow;
        }

        // An item's download progress: the bar, its readout label, hidden until a download starts.
        private static GameObject Progress(GameObject item)
        {
            var bar = Scenes.Child(item, "ProgressBar");
            bar.AddComponent<UIProgressBar>();
            var label = Scenes.Child(bar, "Label");
            label.AddComponent<UILabel>();
            // The ProgressBar component gets the child label as its readout.
            bar.AddComponent<ProgressBar>().label = label;
            // Starting inactive keeps the Ready checks true until a download shows the bar.
            bar.SetActive(false);
            return bar;
        }

        // A tap on a button: it reaches the button only while it is shown and its collider is on.
        public static void Click(GameObject button, Action onClick)
        {
            // A null button yields null components; a missing collider or UIButton does not block,
            // only a present one that is disabled does.
            var collider = button == null ? null : button.GetComponent<BoxCollider>();
            var uiButton = button == null ? null : button.GetComponent<UIButton>();
            // activeInHierarchy also refuses a button whose parent is hidden, even when the button
            // itself is active.
            if (button == null || !button.activeInHierarchy || (collider != null && !collider.enabled) || (uiButton != null && !uiButton.isEnabled))
            {
                Debug.Log("[Host] That button is not shown here now.");
                return;
            }
            onClick();
        }

        private static void PrintReal(SlotsList list)
        {
            // An unfilled list prints nothing, not even the balance.
            if (list.slots == null)
            {
                return;
            }
            for (int i = 0; i < list.slots.Count; i++)
            {
                var item = list.slots[i].GetComponent<SlotItemActions>();
                var shows = new List<string>();
                // An item counts as greyed only when its icon colour equals
                // Constants.DisabledSlotGray exactly.
                if (item.Icon.color == Constants.DisabledSlotGray)
                {
                    shows.Add("greyed");
                }
                foreach (var shown in new[] { item.Soon, item.NewSlot, item.PlayButton, item.DemoButton, item.DownloadButton, item.UpdateButton, item.ProgressBar })
                {
                    if (shown.activeSelf)
                    {
                        shows.Add(shown.name);
                    }
                }
                // The centred item is marked with ">" and numbers are right-aligned in two places,
                // as in "> 3. Name (id) PlayButton, DemoButton", where the shown parts are the
                // object names set in SlotItem.
                Debug.Log(string.Format("[Hall] {0}{1,2}. {2} ({3}) {4}", i == list.GetCurrentPosition() ? ">" : " ", i + 1, item.SlotInfo.Name, item.SlotInfo.Id, string.Join(", ", shows)));
            }
            Debug.Log("[Hall] Balance " + TopBar.Instance.BalanceLabel.text);
        }

        private static void PrintDemo(List<SlotItemActionsDemo> items, GameHallControllerDemo hall)
        {
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                // In the demo a slot is reported as not downloaded only when its icon colour is
                // exactly Color.grey.
                Debug.Log(string.Format("[Hall] {0,2}. {1} ({2}) {3}", i + 1, item.SlotInfo.Name, item.SlotId, item.Icon.color == Color.grey ? "greyed: not downloaded" : "downloaded"));
            }
            // A shown bonus button is reported as a bonus; otherwise the timer label's text gives
            // the wait.
            Debug.Log("[Hall] Balance " + TopBarDemo.Instance.BalanceLabel.text + (hall.BonusButton.activeSelf ? "; free coins: bonus" : "; free coins in " + hall.TimerLabel.text));
        }
    }

    /// <summary>
    /// Prints a popup's text once it is filled in, as a person would read it.
    /// </summary>
    public class PopupText : MonoBehaviour
    {
        private void Start()
        {
            // Every UILabel under the popup, its own included, is joined with " / " into one line.
            Debug.Log("[Popup] " + string.Join(" / ", GetComponentsInChildren<UILabel>().Select(l => l.text)));
        }
    }
}
