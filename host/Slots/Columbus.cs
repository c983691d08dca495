// The Columbus slot's own scripts on the slot scene: its 12 symbols, the reels' decoration with the
// free games' wild art (for the scatters 10..12), the top banner and the centre info with the big
// win; the pay-table info page and the risk sounds.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static class ColumbusSlot
    {
        [Slot("columbus")]
        public static void Build(SlotController controller, Dictionary<string, Action<string>> buttons)
        {
            const string slot = "Columbus";
            LineSlots.Icons(controller, 12);
            var decor = LineSlots.Decor(controller, slot, typeof(Columbus.ReelsDecor), typeof(Columbus.WinningIcon));
            var go = decor.gameObject;
            SlotScene.Set(decor, "wildSprites", LineSlots.Art(slot, "wild", 3));
            SlotScene.Set(decor, "topObject", Scenes.Child(go, "Top"));
            var center = Scenes.Child(go, "CenterInfo");
            SlotScene.Set(decor, "centerInfoObject", center);
            SlotScene.Set(decor, "centerInfoTextObject", Scenes.Child(center, "Text"));
            SlotScene.Set(decor, "centerWinTextObject", Scenes.Child(center, "WinText"));
            SlotScene.Set(decor, "bigWin", LineSlots.Add<UILabel>(go, "BigWin"));
            LineSlots.Activate(decor, "bigWin");

            var info = LineSlots.InfoPanel<Columbus.InfoPage>(controller, buttons);
            foreach (var label in new[] { "oneTwo", "threeFourFive", "six", "seven", "eight", "nine" })
            {
                LineSlots.InfoLabel(info, label);
            }
            LineSlots.RiskSounds(controller, typeof(Columbus.RiskSoundControler));
            LineSlots.Sounds(controller, "freespin:start", "freespin:end");
        }
    }
}
