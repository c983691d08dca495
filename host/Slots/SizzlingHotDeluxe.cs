// The SizzlingHotDeluxe slot's own scripts on the slot scene: the reels' decoration, whose scatter (8)
// pays but starts no free games, the info panel's sound hooks and the risk sounds.
using System;
using System.Collections.Generic;

namespace Host
{
    public static class SizzlingHotDeluxeSlot
    {
        [Slot("sizzlinghotdeluxe")]
        public static void Build(SlotController controller, Dictionary<string, Action<string>> buttons)
        {
            controller.scatterFreeGames = false;
            LineSlots.Activate(LineSlots.Decor(controller, "SizzlingHotDeluxe", typeof(SizzlingHotDeluxe.ReelsDecor), typeof(SizzlingHotDeluxe.WinningIcon)));
            LineSlots.InfoPanel<SizzlingHotDeluxe.InfoSound>(controller, buttons);
            LineSlots.RiskSounds(controller, typeof(SizzlingHotDeluxe.RiskSoundControler));
            LineSlots.Sounds(controller, "reel:spin");
        }
    }
}
