// What the line slots' scenes share (host/Slots/*.cs), as their scene files would hold it: the reels'
// decoration with its line plates, line sprites, frames, one win overlay per cell and the line score;
// the info panel; the risk sounds; the slot's sound clips; and a report of the labels the player reads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
    public static class LineSlots
    {
        public const int Cells = 15;

        private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static Sprite Art(string slot, string name)
        {
            return (Sprite)Resources.Load(slot + "/" + name, typeof(Sprite));
        }

        public static Sprite[] Art(string slot, string name, int count)
        {
            return Enumerable.Range(1, count).Select(i => Art(slot, name + i)).ToArray();
        }

        // A serialized field, when the script has one of that name.
        public static void SetIf(object target, string field, object value)
        {
            var info = target.GetType().GetField(field, Fields);
            if (info != null)
            {
                info.SetValue(target, value);
            }
        }

        public static T Add<T>(GameObject parent, string name) where T : Component
        {
            return Scenes.Child(parent, name).AddComponent<T>();
        }

        // The slot's own symbol art 1..count, for a slot with more symbols than the generic scene.
        public static CurrentSlotInfo Icons(SlotController controller, int count)
        {
            var info = controller.SlotReelsManager.GetSlotInfo();
            info.icons = Enumerable.Range(1, count).Select(i => (Sprite)Resources.Load("Slots/symbol" + i, typeof(Sprite))).ToArray();
            controller.SlotReelsManager.FillIcons(info.icons);
            return info;
        }

        /// <summary>
        /// The reels' decoration under the main game, built inactive: the decor script with its line
        /// plates, line sprites and frames (one per line), an overlay per cell (its frame, black back and
        /// icon with the icon's animation player; `cell` adds a slot's own parts), the line score, the
        /// transparent back, the info box and its texts. The slot sets its own fields, then activates it.
        /// </summary>
        public static Component Decor(SlotController controller, string slot, Type decorType, Type iconType, Action<Component, GameObject> cell = null)
        {
            var go = Scenes.Child(controller.mainGame, "Decor");
            go.SetActive(false);
            var decor = go.AddComponent(decorType);
            var lines = controller.MaxLines;
            SetIf(decor, "linesPl", Enumerable.Range(1, lines).Select(i => Scenes.Child(go, "Plate" + i)).ToArray());
            SetIf(decor, "lines", Enumerable.Range(1, lines).Select(i =>
            {
                var line = Add<SpriteRenderer>(go, "Line" + i);
                line.sprite = Art(slot, "line" + i);
                return line;
            }).ToArray());
            SetIf(decor, "frames", Art(slot, "frame", lines));

            var overlay = Array.CreateInstance(iconType, Cells);
            var cells = Scenes.Child(go, "Overlay");
            for (int i = 0; i < Cells; i++)
            {
                var cellObject = Scenes.Child(cells, "Cell" + i);
                cellObject.transform.localPosition = new Vector3(i / 3, -(i % 3), 0);
                var icon = cellObject.AddComponent(iconType);
                var iconRenderer = Add<SpriteRenderer>(cellObject, "Icon");
                SetIf(icon, "frameRenderer", Add<SpriteRenderer>(cellObject, "Frame"));
                SetIf(icon, "blackBack", Add<SpriteRenderer>(cellObject, "Back"));
                SetIf(icon, "icon", iconRenderer);
                SetIf(icon, "iconAnimationPlayer", iconRenderer.gameObject.AddComponent<SlotAnimationPlayer>());
                if (cell != null)
                {
                    cell(icon, cellObject);
                }
                overlay.SetValue(icon, i);
            }
            SetIf(decor, "winningOverlay", overlay);

            var lineScoreField = decorType.GetField("lineScoreObject", Fields);
            if (lineScoreField != null)
            {
                var lineScore = Scenes.Child(cells, "LineScore").AddComponent(lineScoreField.FieldType);
                SetIf(lineScore, "frameRenderer", Add<UI2DSprite>(lineScore.gameObject, "Frame"));
                SetIf(lineScore, "label", Add<UILabel>(lineScore.gameObject, "Label"));
                lineScoreField.SetValue(decor, lineScore);
            }
            SetIf(decor, "transparentBack", Scenes.Child(go, "TransparentBack"));
            SetIf(decor, "infobox", Add<UILabel>(go, "Infobox"));
            SetIf(decor, "slotInfo", controller.SlotReelsManager.GetSlotInfo());
            // The info box's texts: the stand-in Localization gives them back as they are.
            SetIf(decor, "goodLuckText", "Good luck!");
            SetIf(decor, "creditsWonText", "{0} won");
            SetIf(decor, "placeYourBetText", "Place your bet");
            SetIf(decor, "freespinOfText", "Free spin {0} of {1}");
            return decor;
        }

        // Activates the decoration and reports its info box and the labels named.
        public static void Activate(Component decor, params string[] labels)
        {
            decor.gameObject.SetActive(true);
            var report = decor.gameObject.AddComponent<LabelReport>();
            report.Watch("Infobox", decor.transform.Find("Infobox").GetComponent<UILabel>());
            foreach (var name in labels)
            {
                report.Watch(name, (UILabel)decor.GetType().GetField(name, Fields).GetValue(decor));
            }
        }

        // The info panel that the slot menu's info button shows (word: info), built inactive.
        public static T InfoPanel<T>(SlotController controller, Dictionary<string, Action<string>> buttons) where T : Component
        {
            var go = Scenes.Child(controller.gameObject, "Info");
            go.SetActive(false);
            controller.infoPanel = go;
            buttons["info"] = word => controller.gameObject.BroadcastMessage("ShowInfoMessage");
            return go.AddComponent<T>();
        }

        // A label of the info page, named for its field, shown by the report when the page opens.
        public static UILabel InfoLabel(Component page, string field)
        {
            var label = Add<UILabel>(page.gameObject, field);
            SetIf(page, field, label);
            var report = page.GetComponent<LabelReport>() ?? page.gameObject.AddComponent<LabelReport>();
            report.Watch(field, label);
            return label;
        }

        // The slot's risk sounds, on the risk game.
        public static void RiskSounds(SlotController controller, Type controlerType)
        {
            Scenes.Child(controller.riskGame, "Sounds").AddComponent(controlerType);
        }

        // The scene's sound player with the slot's clips.
        public static void Sounds(SlotController controller, params string[] clips)
        {
            var player = Scenes.Child(controller.gameObject, "SoundPlayer");
            player.AddComponent<SoundPlayer>();
            foreach (var clip in clips.Concat(new[] { "risk:start", "risk:wait", "risk:win" }))
            {
                Add<AudioController>(player, clip).ClipName = clip;
            }
        }
    }

    /// <summary>
    /// The host's window on a slot's labels: prints a watched label when its text changes, and all of
    /// them again each time its object is shown.
    /// </summary>
    public class LabelReport : MonoBehaviour
    {
        private readonly List<KeyValuePair<string, UILabel>> labels = new List<KeyValuePair<string, UILabel>>();
        private readonly Dictionary<UILabel, string> shown = new Dictionary<UILabel, string>();

        public void Watch(string name, UILabel label)
        {
            labels.Add(new KeyValuePair<string, UILabel>(name, label));
        }

        private void OnEnable()
        {
            shown.Clear();
        }

        private void LateUpdate()
        {
            foreach (var pair in labels)
            {
                string last;
                var text = pair.Value.text;
                if (!shown.TryGetValue(pair.Value, out last) || last != text)
                {
                    shown[pair.Value] = text;
                    if (text.Length > 0)
                    {
                        Debug.Log(string.Format("[{0}] {1}", pair.Key, text.Replace("\n", " | ")));
                    }
                }
            }
        }
    }
}
