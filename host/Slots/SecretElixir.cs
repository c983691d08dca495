// The SecretElixir slot's own scripts on the slot scene: its 12 symbols and the multipliers of reel 5
// (up to 20, so 24 icons), the reels' decoration with each cell's multiplier, the foregrounds of the
// plain and the free games, the multiplier reel's bottles over reel 5, the big win; the scatter's info
// page and the risk sounds.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
    public static class SecretElixirSlot
    {
        [Slot("secretelixir")]
        public static void Build(SlotController controller, Dictionary<string, Action<string>> buttons)
        {
            const string slot = "SecretElixir";
            var slotInfo = LineSlots.Icons(controller, 24);
            var decor = LineSlots.Decor(controller, slot, typeof(SecretElixir.ReelsDecor), typeof(SecretElixir.WinningIcon), (icon, cell) =>
                SlotScene.Set(icon, "multiplierRenderer", LineSlots.Add<SpriteRenderer>(cell, "Multiplier")));
            var go = decor.gameObject;
            SlotScene.Set(decor, "foreground", Scenes.Child(go, "Foreground"));
            SlotScene.Set(decor, "foreground_f", Scenes.Child(go, "ForegroundFree"));
            SlotScene.Set(decor, "wildSprites", LineSlots.Art(slot, "wild", 1));
            var bigWin = Scenes.Child(go, "BigWin");
            SlotScene.Set(decor, "bigWinObject", bigWin);
            SlotScene.Set(decor, "bigWin", bigWin.AddComponent<UILabel>());

            // The bottles over reel 5's cells: one overlay per place of the reel's turn.
            var lastReel = LineSlots.Add<MultiplierReel>(go, "LastReel");
            var overlay = Enumerable.Range(0, 5).Select(i => LineSlots.Add<SpriteRenderer>(lastReel.gameObject, "Bottle" + i)).ToArray();
            SlotScene.Set(lastReel, "ReelsParent", controller.SlotReelsManager.transform);
            SlotScene.Set(lastReel, "specialRenderer", LineSlots.Add<SpriteRenderer>(lastReel.gameObject, "Special"));
            SlotScene.Set(lastReel, "specialIcons", LineSlots.Art(slot, "special", 5));
            SlotScene.Set(lastReel, "iconOverlay", overlay);
            SlotScene.Set(lastReel, "iconOvervayTransform", new Transform[overlay.Length]);
            SlotScene.Set(lastReel, "fullBottles", LineSlots.Art(slot, "full", 5));
            SlotScene.Set(lastReel, "emptyBottles", LineSlots.Art(slot, "empty", 5));
            SlotScene.Set(lastReel, "multipliersIcon", LineSlots.Art(slot, "multiplier", 5));
            SlotScene.Set(lastReel, "slotInfo", slotInfo);
            SlotScene.Set(decor, "lastReel", lastReel);
            LineSlots.Activate(decor, "bigWin");

            LineSlots.InfoLabel(LineSlots.InfoPanel<SecretElixir.InfoPage>(controller, buttons), "scatter");
            LineSlots.RiskSounds(controller, typeof(SecretElixir.RiskSoundControler));
            LineSlots.Sounds(controller, "freegame:start", "freegame:music", "freegame:end");
        }
    }
}
