// The Bananas slot's own scripts on the slot scene: its 13 symbols, the reels' decoration with the top
// table of the won total, the free games' centre info and big win, and the risk sounds.
using System;
using System.Collections.Generic;

namespace Host
{
    public static class BananasSlot
    {
        [Slot("bananas")]
        public static void Build(SlotController controller, Dictionary<string, Action<string>> buttons)
        {
            LineSlots.Icons(controller, 13);
            var decor = LineSlots.Decor(controller, "Bananas", typeof(Bananas.ReelsDecor), typeof(Bananas.WinningIcon));
            var go = decor.gameObject;
            SlotScene.Set(decor, "topTableLabel", LineSlots.Add<UILabel>(go, "TopTable"));
            SlotScene.Set(decor, "topObject", Scenes.Child(go, "Top"));
            var center = Scenes.Child(go, "CenterInfo");
            SlotScene.Set(decor, "centerInfoObject", center);
            SlotScene.Set(decor, "centerInfoTextObject", Scenes.Child(center, "Text"));
            SlotScene.Set(decor, "centerWinTextObject", Scenes.Child(center, "WinText"));
            SlotScene.Set(decor, "bigWin", LineSlots.Add<UILabel>(go, "BigWin"));
            LineSlots.Activate(decor, "topTableLabel", "bigWin");
            LineSlots.RiskSounds(controller, typeof(Bananas.RiskSoundControler));
            LineSlots.Sounds(controller, "freespin:start", "freespin:end");
        }
    }
}
