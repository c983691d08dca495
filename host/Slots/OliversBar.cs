// The OliversBar slot's own scripts on the slot scene: its 15 symbols, the reels' decoration with the
// free games' top and centre info and the big win; the info page's blocks (a label per symbol of the
// pay table, the 12 paying on all lines) and the risk sounds.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
    public static class OliversBarSlot
    {
        [Slot("oliversbar")]
        public static void Build(SlotController controller, Dictionary<string, Action<string>> buttons)
        {
            LineSlots.Icons(controller, 15);
            var decor = LineSlots.Decor(controller, "OliversBar", typeof(OliversBar.ReelsDecor), typeof(OliversBar.WinningIcon));
            var go = decor.gameObject;
            var back = Scenes.Child(go, "FreespinCenterInfoBack");
            SlotScene.Set(decor, "freespinCenterInfoBack", back);
            SlotScene.Set(decor, "freespinCenterStartInfo", Scenes.Child(back, "StartInfo"));
            SlotScene.Set(decor, "freespinTop", Scenes.Child(go, "FreespinTop"));
            var bigWin = Scenes.Child(go, "BigWinText");
            SlotScene.Set(decor, "bigWinTextGameObject", bigWin);
            SlotScene.Set(decor, "bigWin", bigWin.AddComponent<UILabel>());
            LineSlots.Activate(decor, "bigWin");

            var info = LineSlots.InfoPanel<OliversBar.InfoPage>(controller, buttons);
            SlotScene.Set(info, "infoList", Enumerable.Range(1, 12).Select(symbol => new OliversBar.InfoPage.Info
            {
                Label = LineSlots.InfoLabel(info, "Symbol" + symbol), Index = symbol, Coef = 1, dependLineCount = symbol == 12
            }).ToArray());
            LineSlots.RiskSounds(controller, typeof(OliversBar.RiskSoundControler));
            LineSlots.Sounds(controller, "freespin:background", "freespin:end");
        }
    }
}
