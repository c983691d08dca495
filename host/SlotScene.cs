// The slot scene (Slotmenu and SlotmenuDemo) as its scene file would hold it: the tagged slot machine
// with its reels and lines, the slot's settings, the info bar, the top bar added by AddTopBar, and the
// menu's buttons as typed words. A small report prints the reels, the won lines and the balance.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Core.Server;
using UnitySlot;
using UnityEngine;

namespace Host
{
    public static class SlotScene
    {
        // The 9 lines of a 5x3 slot, as rows per reel (0 top), turned into masks over the cells.
        private static readonly int[][] Lines =
        {
            new[] { 1, 1, 1, 1, 1 }, new[] { 0, 0, 0, 0, 0 }, new[] { 2, 2, 2, 2, 2 },
            new[] { 0, 1, 2, 1, 0 }, new[] { 2, 1, 0, 1, 2 }, new[] { 0, 0, 1, 2, 2 },
            new[] { 2, 2, 1, 0, 0 }, new[] { 1, 2, 2, 2, 1 }, new[] { 1, 0, 0, 0, 1 }
        };

        public static int[] LineMasks()
        {
            return Lines.Select(rows => rows.Select((row, reel) => 1 << (reel * 3 + row)).Sum()).ToArray();
        }

        // The top bar's cashbox button is the word `cashbox`: the demo cashier or the cashbox.
        [Prefab("Prefabs/Common/TopContainerDemo")]
        public static GameObject TopContainerDemo()
        {
            Scenes.Buttons["cashbox"] = word => PopupManager.Open("DemoCashier");
            return TopContainer<TopBarDemo>("TopContainerDemo", (bar, label) => bar.BalanceLabel = label);
        }

        [Prefab("Prefabs/Common/TopContainer")]
        public static GameObject TopContainerReal()
        {
            Scenes.Buttons["cashbox"] = word => TopBar.Instance.ChangeScene();
            return TopContainer<TopBar>("TopContainer", (bar, label) => bar.BalanceLabel = label);
        }

        private static GameObject TopContainer<T>(string name, Action<T, UILabel> setLabel) where T : MonoBehaviour
        {
            var go = new GameObject(name);
            go.AddComponent<UIWidget>();
            setLabel(go.AddComponent<T>(), Scenes.Child(go, "Balance").AddComponent<UILabel>());
            // The volume button (`volume`), which turns sound and music off and on together.
            var volume = Scenes.Child(go, "Volume");
            volume.tag = "VolumeButton";
            volume.AddComponent<UIButton>();
            volume.AddComponent<DisableButton>();
            Scenes.Buttons["volume"] = word =>
            {
                volume.SendMessage("OnClick");
                Debug.Log(string.Format("[TopBar] Sound {0}, music {1}", SessionData.Instance.IsPlaySound ? "on" : "off", SessionData.Instance.IsPlayMusic ? "on" : "off"));
            };
            return go;
        }

        [Scene("SlotmenuDemo"), Scene("Slotmenu")]
        public static void Build(Dictionary<string, Action<string>> buttons)
        {
            Scenes.PopupRoot();
            new GameObject("Top").AddComponent<AddTopBar>();
            // The slot loader: it opens the chosen slot's bundle and loads the slot's own scene (BuildSlot).
            var loader = new GameObject("LoaderContainer").AddComponent<SlotLoaderChecker>();
            loader.iOS = Scenes.ProgressContainer("iOS");
            loader.iOS.transform.SetParent(loader.transform);
            loader.iOS.AddComponent<BarReport>();
            Scenes.Ready = () => SessionData.Instance.IsSlotMenuLoaded;
        }

        // The slot's own scene, named by the slot id, which the loader loads additively.
        public static void BuildSlot(Dictionary<string, Action<string>> buttons)
        {
            var slot = new GameObject("SlotContainer") { tag = "SlotContainer" };
            var info = slot.AddComponent<CurrentSlotInfo>();
            info.icons = Enumerable.Range(1, 11).Select(i => (Sprite)Resources.Load("Slots/symbol" + i, typeof(Sprite))).ToArray();
            info.linesIndex = LineMasks();

            var infoBarObject = new GameObject("InfoBar") { tag = "InfoBarSlotMenu" };
            var infoBar = infoBarObject.AddComponent<SlotMenuInfoBar>();
            infoBar.BetLabel = Scenes.Child(infoBarObject, "Bet").AddComponent<UILabel>();
            infoBar.LinesLabel = Scenes.Child(infoBarObject, "Lines").AddComponent<UILabel>();
            infoBar.BetSumLabel = Scenes.Child(infoBarObject, "BetSum").AddComponent<UILabel>();
            infoBar.WinLabel = Scenes.Child(infoBarObject, "Win").AddComponent<UILabel>();

            var container = new GameObject("SlotMenuGameContainer") { tag = "SlotMenuGameContainer" };
            var main = Scenes.Child(container, "Main");
            var reels = Scenes.Child(main, "Reels").AddComponent<SlotReelsManager>();
            var lines = Scenes.Child(main, "Lines").AddComponent<SlotLinesManager>();
            var controller = container.AddComponent<SlotController>();
            Set(controller, "reelsManager", reels);
            Set(controller, "linesManager", lines);
            controller.mainGame = main;
            RiskScene.Build(controller, buttons);
            // The slot's own scripts, as its scene holds them ([Slot] methods: void (SlotController, buttons)).
            var slotId = GamePrefs.GetString("selectedSlot");
            foreach (var method in Scenes.Marked<SlotAttribute>().Where(m => m.GetCustomAttributes<SlotAttribute>().Any(a => a.Id == slotId)))
            {
                method.Invoke(null, new object[] { controller, buttons });
            }
            container.AddComponent<DebugBroadcasts>();
            container.AddComponent<SpinReport>();
            new GameObject("SlotmenuLoaded").AddComponent<OnSlotmenuLoaded>();

            Scenes.Ready = () => controller.slotState != SlotGameState.Spin && !controller.IsRiskWaiting;
            buttons["spin"] = word => container.BroadcastMessage("SpinMessage");
            buttons["bet"] = word => container.BroadcastMessage("BetMessage", 1);
            buttons["lines"] = word => container.BroadcastMessage("LinesMessage", 1);
            buttons["maxbet"] = word => container.BroadcastMessage("MaxBetMessage");
            buttons["auto"] = word => container.BroadcastMessage("AutoplayMessage");
            buttons["hall"] = word => HallScene.GoToHall();
        }

        // A serialized private field, as the scene file sets it.
        public static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);
        }
    }

    /// <summary>
    /// Marks a static method that adds one slot's own scripts to the slot scene:
    /// void (SlotController controller, Dictionary&lt;string, Action&lt;string&gt;&gt; buttons).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class SlotAttribute : Attribute
    {
        public SlotAttribute(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }
    }

    /// <summary>
    /// The host's window on the slot loader's bar: prints its label at each tenth.
    /// </summary>
    public class BarReport : MonoBehaviour
    {
        private string shown;

        void LateUpdate()
        {
            var label = GetComponentInChildren<UILabel>().text;
            if (label != shown && label.EndsWith("0%"))
            {
                shown = label;
                Debug.Log("[Loader] " + label);
            }
        }
    }

    /// <summary>
    /// The host's window on the slot: prints the reels, each won line and the balance.
    /// </summary>
    public class SpinReport : MonoBehaviour
    {
        private void SpinCompleteMessage()
        {
            var symbols = GameState.CurrentGame.ReelSymbols;
            for (int row = 0; row < 3; row++)
            {
                Debug.Log("[Reels] " + string.Join(" ", Enumerable.Range(0, 5).Select(reel => symbols[reel * 3 + row].ToString().PadLeft(2))));
            }
        }

        private void WinMessage(WMWinInfo info)
        {
            Debug.Log(string.Format("[Win] line {0}: {1} symbols, {2}", info.line, info.winLinesCount, StringUtil.FormatMoney(info.amount)));
        }

        private void DoubleWinMessage()
        {
            Risk(GameState.CurrentGame.IsDoubleForward ? "forward" : "won");
        }

        private void DoubleLoseMessage()
        {
            Risk("lost");
        }

        private void Risk(string outcome)
        {
            var cards = GameState.CurrentGame.DoubleCards;
            var shown = cards == null ? string.Empty : " cards " + string.Join(" ", cards.Select(c => CardDescriptor.FromIndex(c)).Select(c => c.IsJoker ? "joker" : c.Value + "/" + c.Suit));
            Debug.Log(string.Format("[Risk] {0}{1}; win now {2}", outcome, shown, StringUtil.FormatMoney(GameState.CurrentGame.TotalWinScore)));
        }

        private void ShowWinLinesCompletedMessage()
        {
            Debug.Log(string.Format("[Balance] {0} (win {1}, bet {2} x {3} lines)", StringUtil.FormatMoney(SessionData.Instance.TempUserBalance),
                StringUtil.FormatMoney(GameState.CurrentGame.TotalWinScore), GameState.CurrentGame.Bet, GameState.CurrentGame.Lines));
        }
    }
}
