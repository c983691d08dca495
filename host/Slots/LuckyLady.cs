// The LuckyLady slot's own scripts on the slot scene: its 13 symbols, the reels' decoration with the
// stars on every cell in the free games, the top table with the free games' total, the centre tables
// and the big win; the pay-table info page (with its doubled column) and the risk sounds.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static class LuckyLadySlot
    {
        [Slot("luckylady")]
        public static void Build(SlotController controller, Dictionary<string, Action<string>> buttons)
        {
            LineSlots.Icons(controller, 13);
            var decor = LineSlots.Decor(controller, "LuckyLady", typeof(LuckyLady.ReelsDecor), typeof(LuckyLady.WinningIcon), (icon, cell) =>
            {
                var stars = LineSlots.Add<SpriteRenderer>(cell, "Stars");
                SlotScene.Set(icon, "starsAnimationPlayer", stars.gameObject.AddComponent<SlotAnimationPlayer>());
            });
            var go = decor.gameObject;
            var top = Scenes.Child(go, "Top");
            SlotScene.Set(decor, "topTable", top);
            SlotScene.Set(decor, "topTableLabel", top.AddComponent<UILabel>());
            SlotScene.Set(decor, "centerTable", Scenes.Child(go, "CenterTable"));
            SlotScene.Set(decor, "centerTableBlank", Scenes.Child(go, "CenterTableBlank"));
            SlotScene.Set(decor, "bigWin", LineSlots.Add<UILabel>(go, "BigWin"));
            LineSlots.Activate(decor, "topTableLabel", "bigWin");

            var info = LineSlots.InfoPanel<LuckyLady.InfoPage>(controller, buttons);
            foreach (var label in new[] { "one", "two", "five", "seven", "nine", "ten", "twelwe", "scatter", "oneX2", "twoX2", "fiveX2", "sevenX2", "nineX2", "tenX2" })
            {
                LineSlots.InfoLabel(info, label);
            }
            LineSlots.RiskSounds(controller, typeof(LuckyLady.RiskSoundControler));
            LineSlots.Sounds(controller, "freespin:start", "freespin:reel", "freespin:end");
        }
    }
}
