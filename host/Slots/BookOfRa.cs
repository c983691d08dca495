// The BookOfRa slot's own scripts on the slot scene: the reels' decoration with the book (its
// animator, icon and pay label, the book's icons and the free games' wild art), the big-win text, the
// reel stop sounds, the pay-table info page and the risk sounds.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
    public static class BookOfRaSlot
    {
        [Slot("bookofra")]
        public static void Build(SlotController controller, Dictionary<string, Action<string>> buttons)
        {
            const string slot = "BookOfRa";
            var decor = LineSlots.Decor(controller, slot, typeof(BookOfRa.ReelsDecor), typeof(BookOfRa.WinningIcon));
            var go = decor.gameObject;
            SlotScene.Set(decor, "bookBack", Scenes.Child(go, "BookBack"));
            SlotScene.Set(decor, "bookBackAfterSpin", Scenes.Child(go, "BookBackAfterSpin"));
            var book = LineSlots.Add<Animator>(go, "Book");
            SlotScene.Set(decor, "book", book);
            SlotScene.Set(decor, "bookIco", LineSlots.Add<SpriteRenderer>(book.gameObject, "Icon"));
            SlotScene.Set(decor, "bookLabel", LineSlots.Add<UILabel>(book.gameObject, "Label"));
            SlotScene.Set(decor, "bookIcons", LineSlots.Art(slot, "book", 9).ToList());
            SlotScene.Set(decor, "wildSprites", LineSlots.Art(slot, "wild", 9));
            var bigWin = Scenes.Child(go, "BigWinText");
            SlotScene.Set(decor, "bigWinTextGameObject", bigWin);
            SlotScene.Set(decor, "bigWin", bigWin.AddComponent<UILabel>());
            var stopSound = go.AddComponent<BookOfRa.ReelStopSound>();
            SlotScene.Set(stopSound, "scatterIndex", 10);
            LineSlots.Activate(decor, "bookLabel", "bigWin");

            var info = LineSlots.InfoPanel<BookOfRa.InfoPage>(controller, buttons);
            foreach (var label in new[] { "oneTwoThree", "fourFive", "six", "seven", "eight", "nine", "scatter" })
            {
                LineSlots.InfoLabel(info, label);
            }
            LineSlots.RiskSounds(controller, typeof(RiskSoundControler));
            LineSlots.Sounds(controller, "freespin:music", "bonus:end", "scatter0", "scatter2", "scatter4");
        }
    }
}
