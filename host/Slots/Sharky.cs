// The Sharky slot's own scripts on the slot scene: its 13 symbols, the reels' decoration (each cell
// with its boat, diver and chest prize), the free games' centre info and big win, the scene's global
// manager and win notifier (found by their tags), the info page's blocks (a label per symbol of the
// pay table, the compass 12 paying on all lines) and the risk sounds.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
    public static class SharkySlot
    {
        [Slot("sharky")]
        public static void Build(SlotController controller, Dictionary<string, Action<string>> buttons)
        {
            LineSlots.Icons(controller, 13);
            new GameObject("Global") { tag = "Global" }.AddComponent<GlobalManager>();
            var notifier = new GameObject("Notifier") { tag = "Notifier" }.AddComponent<Notifier>();
            SlotScene.Set(notifier, "currentNotification", "win:notification");

            var decor = LineSlots.Decor(controller, "Sharky", typeof(Sharky.ReelsDecor), typeof(Sharky.WinningIcon), (icon, cell) =>
            {
                SlotScene.Set(icon, "swim", LineSlots.Add<Animator>(cell, "Swim"));
                SlotScene.Set(icon, "boat", LineSlots.Add<Animator>(cell, "Boat"));
                SlotScene.Set(icon, "chestScore", LineSlots.Add<UILabel>(cell, "ChestScore"));
            });
            var go = decor.gameObject;
            var back = Scenes.Child(go, "FreespinCenterInfoBack");
            SlotScene.Set(decor, "freespinCenterInfoBack", back);
            SlotScene.Set(decor, "freespinCenterStartInfo", Scenes.Child(go, "FreespinCenterStartInfo"));
            SlotScene.Set(decor, "bigWin", LineSlots.Add<UILabel>(back, "BigWin"));
            LineSlots.Activate(decor, "bigWin");

            var info = LineSlots.InfoPanel<Sharky.InfoPage>(controller, buttons);
            SlotScene.Set(info, "infoList", Enumerable.Range(1, 12).Select(symbol => new Sharky.InfoPage.Info
            {
                Label = LineSlots.InfoLabel(info, "Symbol" + symbol), Index = symbol, Coef = 1, dependLineCount = symbol == 12
            }).ToArray());
            LineSlots.RiskSounds(controller, typeof(Sharky.RiskSoundControler));
            LineSlots.Sounds(controller, "win:notification", "freespin:open", "freespin:boat", "freespin:chest", "freespin:sharky");
        }
    }
}
