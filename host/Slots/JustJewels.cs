// The JustJewels slot's own scripts on the slot scene: the reels' decoration, whose scatter (8) pays
// but starts no free games, and the risk sounds.
using System;
using System.Collections.Generic;

namespace Host
{
    public static class JustJewelsSlot
    {
        [Slot("justjewels")]
        public static void Build(SlotController controller, Dictionary<string, Action<string>> buttons)
        {
            controller.scatterFreeGames = false;
            LineSlots.Activate(LineSlots.Decor(controller, "JustJewels", typeof(JustJewels.ReelsDecor), typeof(JustJewels.WinningIcon)));
            LineSlots.RiskSounds(controller, typeof(JustJewels.RiskSoundControler));
            LineSlots.Sounds(controller, "reel:spin", "reel:stop:scatter");
        }
    }
}
