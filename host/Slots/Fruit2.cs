// The fruit slot's info box under the reels (Fruit2's InfoBoxMain): a hint picture, the won line with
// its symbols, number and score, the take-or-risk prompt and the bet prompt.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Builds Fruit2's info box under main and adds a report that logs its line number and score
    /// labels.
    /// </summary>
    public static class Fruit2Slot
    {
        [Slot("fruit")]
        public static void Build(SlotController controller, Dictionary<string, Action<string>> buttons)
        {
            const string slot = "Fruit2";
            var go = Scenes.Child(controller.mainGame, "InfoBox");
            go.SetActive(false);
            var box = go.AddComponent<Fruit2.InfoBoxMain>();
            var common = Scenes.Child(go, "Common");
            SlotScene.Set(box, "infoCommon", common);
            SlotScene.Set(box, "infoCommonRenderer", common.AddComponent<SpriteRenderer>());
            SlotScene.Set(box, "wildCardInfoSprite", LineSlots.Art(slot, "info_wildcard"));
            SlotScene.Set(box, "barrelIconInfoSprite", LineSlots.Art(slot, "info_barrel"));
            SlotScene.Set(box, "chestIconInfoSprite", LineSlots.Art(slot, "info_chest"));
            SlotScene.Set(box, "infoRisk", Scenes.Child(go, "Risk"));
            SlotScene.Set(box, "infoBet", Scenes.Child(go, "Bet"));
            var win = Scenes.Child(go, "Win");
            SlotScene.Set(box, "infoWin", win);
            var table = LineSlots.Add<UITable>(win, "Table");
            SlotScene.Set(box, "winLineTable", table);
            // Five places, Place0..Place4, under the win table, one per reel's symbol on a won
            // line.
            SlotScene.Set(box, "iconPlaces", Enumerable.Range(0, 5).Select(i => LineSlots.Add<UI2DSprite>(table.gameObject, "Place" + i)).ToArray());
            // The box draws the won line's symbols from the reels manager's own icon list.
            SlotScene.Set(box, "icons", controller.SlotReelsManager.GetSlotInfo().icons);
            var number = LineSlots.Add<UILabel>(win, "LineNumber");
            var score = LineSlots.Add<UILabel>(win, "LineScore");
            SlotScene.Set(box, "lineNumberLabel", number);
            SlotScene.Set(box, "lineScoreLabel", score);
            go.SetActive(true);
            var report = go.AddComponent<LabelReport>();
            // Watches the same two labels that were handed to the box, under the names "Info line"
            // and "Info score".
            report.Watch("Info line", number);
            report.Watch("Info score", score);
        }
    }
}
