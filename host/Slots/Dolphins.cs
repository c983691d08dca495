// The Dolphins slot's own part of the slot scene: the reels' mode machine (normal and free games)
// that the slot's messages reach, the view machine with its states (idle, a won line, free games
// start and end, the played lines), the info box and the line markers.
using System;
using System.Collections.Generic;
using System.Linq;
using Scripts.UI.Slots.Shared.StateMachine;
using Slots.Scripts.UI.Slots.Dolphins;
using Slots.Scripts.UI.Slots.Dolphins.ReelsState;
using UnityEngine;
using DolphinsIcon = Slots.Scripts.UI.Slots.Dolphins.WinningIcon;
using DolphinsLineScore = Slots.Scripts.UI.Slots.Dolphins.LineScore;

namespace Host
{
    /// <summary>
    /// Wires the Dolphins scripts into the slot scene. The info box, the line markers and the
    /// sounds come first. The view machine is built before the mode machine, and both game
    /// processes get the same mode machine, view machine and info box. Each object is switched on
    /// only after its fields are set.
    /// </summary>
    public static class Dolphins
    {
        // The info box's texts by GameProcess.InfoBoxState, as format keys.
        private static readonly string[] InfoTexts =
        {
            "Place your bets", "Good luck!", "You win {0}", "Free spin {0} of {1}", "You win {0} in free games"
        };

        [Slot("dolphins")]
        public static void Build(SlotController controller, Dictionary<string, Action<string>> buttons)
        {
            // Thirteen symbols, matching the thirteen overlay clips named on the next lines.
            NewSlots.Symbols(13);
            var main = controller.mainGame;
            // Range(1, 13) yields 1..13, so the clip names run "1:win:overlay" through
            // "13:win:overlay", one per symbol.
            NewSlots.Clips(main, Enumerable.Range(1, 13).Select(s => s + ":win:overlay").ToArray());

            // The info box script sits on main itself, and its label is main's InfoBox child,
            // which DolphinsReport reads back by that name.
            var infoBox = main.AddComponent<InfoBox>();
            SlotScene.Set(infoBox, "infoBoxTexts", InfoTexts);
            SlotScene.Set(infoBox, "text", Scenes.Child(main, "InfoBox").AddComponent<UILabel>());

            var markers = NewSlots.Off(main, "LineNumbers");
            SlotScene.Set(markers.AddComponent<LineNumController>(), "linesPl", NewSlots.Children(markers, "Line", 9));
            markers.SetActive(true);
            main.AddComponent<ReelStopSound>();
            // The risk sound goes on the controller's own object, not on main like the reel stop
            // sound.
            controller.gameObject.AddComponent<RiskSound>();

            // The view first: its states are ready when the mode machine starts in normal mode.
            var view = BuildView(main);
            // The mode machine has two state roots as children: Normal and Free.
            var modeObject = NewSlots.Off(main, "ReelsMode");
            var mode = modeObject.AddComponent<ReelsMode>();
            var normal = NewSlots.Off(modeObject, "Normal").AddComponent<GameProcess>();
            var free = NewSlots.Off(modeObject, "Free").AddComponent<GameProcessFree>();
            // GameProcessFree fits in a GameProcess array, so one loop gives both processes the
            // same three fields.
            foreach (var process in new GameProcess[] { normal, free })
            {
                // Each process gets its own container objects, but both containers hold the same
                // mode machine, and likewise the same view.
                SlotScene.Set(process, "stateMachineMode", new IStateMachineContainer { Result = mode });
                SlotScene.Set(process, "stateMachineView", new IStateMachineContainer { Result = view });
                SlotScene.Set(process, "infoBox", infoBox);
            }
            // Normal is state 0 and Free is state 1. DolphinsReport reads mode.State == 1 as free
            // games.
            SlotScene.Set(mode, "stateRoots", new MonoBehaviour[] { normal, free });
            // Activated last, once both processes can reach the view and the info box.
            modeObject.SetActive(true);
            // Added after the machines exist, since its LateUpdate looks up ReelsView and
            // ReelsMode among main's children.
            main.AddComponent<DolphinsReport>();
        }

        /// <summary>
        /// Builds five view states under ReelsView. The shared Common object is given to the idle,
        /// free start and free end states. Returns the view after switching it on.
        /// </summary>
        private static ReelsView BuildView(GameObject main)
        {
            var viewObject = NewSlots.Off(main, "ReelsView");
            var view = viewObject.AddComponent<ReelsView>();
            var common = Scenes.Child(viewObject, "Common");

            var idle = NewSlots.Off(viewObject, "Idle").AddComponent<EmptyState>();
            SlotScene.Set(idle, "commonRoot", common);

            var winLine = NewSlots.Off(viewObject, "WinLine");
            var showWinLine = winLine.AddComponent<ShowWinLineState>();
            SlotScene.Set(showWinLine, "lines", NewSlots.Children(winLine, "Line", 9, false));
            // Fifteen cells: five reels of three rows, the same count as the overlays built on the
            // next line.
            SlotScene.Set(showWinLine, "symbolsFade", NewSlots.Children(winLine, "Fade", 15));
            // Cells 0..14 map to overlays through Icon. For example, cell 7 becomes icon(1:2).
            SlotScene.Set(showWinLine, "symbols", Enumerable.Range(0, 15).Select(cell => Icon(winLine, cell)).ToArray());
            // Index 0 holds Dolphins/frame1 and index 8 holds Dolphins/frame9, one frame per line.
            SlotScene.Set(showWinLine, "frames", Enumerable.Range(1, 9).Select(i => NewSlots.Art("Dolphins/frame" + i)).ToArray());
            var score = Scenes.Child(winLine, "LineScore");
            var lineScore = score.AddComponent<DolphinsLineScore>();
            SlotScene.Set(lineScore, "frameRenderer", score.AddComponent<UI2DSprite>());
            SlotScene.Set(lineScore, "label", Scenes.Child(score, "Label").AddComponent<UILabel>());
            // The score object is switched off once its frame and label are set; showWinLine still
            // holds the script.
            score.SetActive(false);
            SlotScene.Set(showWinLine, "lineScore", lineScore);

            var freeStart = NewSlots.Off(viewObject, "FreeGamesStart").AddComponent<FreeGamesStartState>();
            SlotScene.Set(freeStart, "commonRoot", common);
            var freeEnd = NewSlots.Off(viewObject, "FreeGamesEnd").AddComponent<FreeGamesEndState>();
            SlotScene.Set(freeEnd, "commonRoot", common);
            SlotScene.Set(freeEnd, "freeGamesPrize", Scenes.Child(freeEnd.gameObject, "Prize").AddComponent<UILabel>());

            var linesObject = NewSlots.Off(viewObject, "Lines");
            var showLines = linesObject.AddComponent<ShowLinesState>();
            // While the lines show, the view's Numbers object is enabled and main's WinBoard is
            // disabled.
            SlotScene.Set(showLines, "forEnable", new[] { Scenes.Child(viewObject, "Numbers") });
            SlotScene.Set(showLines, "forDisable", new[] { Scenes.Child(main, "WinBoard") });
            SlotScene.Set(showLines, "lines", NewSlots.Children(linesObject, "Line", 9, false));

            // In the order of GameProcess.ReelsViewState.
            SlotScene.Set(view, "stateRoots", new MonoBehaviour[] { idle, showWinLine, freeStart, freeEnd, showLines });
            // Switched on only after every state root is set.
            viewObject.SetActive(true);
            return view;
        }

        // A won cell's overlay, named by its row and reel as WinningIcon.Show reads it.
        private static DolphinsIcon Icon(GameObject parent, int cell)
        {
            // The row is cell % 3 and the reel is cell / 3. For cell 7 that is row 1, reel 2,
            // giving "icon(1:2)".
            var go = NewSlots.Off(parent, string.Format("icon({0}:{1})", cell % 3, cell / 3));
            var icon = go.AddComponent<DolphinsIcon>();
            SlotScene.Set(icon, "frameRenderer", go.AddComponent<SpriteRenderer>());
            SlotScene.Set(icon, "icon", Scenes.Child(go, "Icon").AddComponent<SpriteRenderer>());
            var player = Scenes.Child(go, "Animation");
            // The animation object gets a SpriteRenderer before SlotAnimationPlayer is added.
            player.AddComponent<SpriteRenderer>();
            SlotScene.Set(icon, "iconAnimationPlayer", player.AddComponent<SlotAnimationPlayer>());
            var back = Scenes.Child(go, "Back");
            // Likewise, the back gets its SpriteRenderer before the SpriteTail.
            back.AddComponent<SpriteRenderer>();
            SlotScene.Set(icon, "back", back.AddComponent<SpriteTail>());
            return icon;
        }
    }

    /// <summary>
    /// The host's window on Dolphins: prints the view's state and the info box when they change.
    /// </summary>
    public class DolphinsReport : MonoBehaviour
    {
        /// <summary>
        /// Indexed by view.State, in the order of the view's stateRoots in BuildView.
        /// </summary>
        private static readonly string[] Views = { "idle", "won line", "free games start", "free games end", "lines" };
        /// <summary>
        /// The last line logged. It starts null, so the first frame always logs.
        /// </summary>
        private string shown;

        /// <summary>
        /// Rebuilds the status line every frame but logs only when it differs from the last one, so
        /// a steady scene logs once.
        /// </summary>
        private void LateUpdate()
        {
            var view = GetComponentInChildren<ReelsView>();
            var mode = GetComponentInChildren<ReelsMode>();
            var info = transform.Find("InfoBox").GetComponent<UILabel>().text;
            // A negative view state prints "-". Any state other than 1 counts as normal mode.
            var now = string.Format("[Dolphins] {0} mode, {1}; info box: {2}", mode.State == 1 ? "free games" : "normal",
                view.State < 0 ? "-" : Views[view.State], info);
            if (now != shown)
            {
                shown = now;
                Debug.Log(now);
            }
        }
    }
}
