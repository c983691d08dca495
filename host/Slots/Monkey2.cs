// The Monkey2 slot's own part of the slot scene: the info box over the reels, the monkey with its
// mushroom, the butterfly and a rope, the double game's info box, and the bonus game (five ropes,
// then one of two places). Typed words in the bonus game: `pick N`.
using System;
using System.Collections.Generic;
using System.Linq;
using Slots.Scripts.UI.Slots.Monkey2;
using UnitySlot;
using UnityEngine;
using Monkey2BonusGame = Slots.Scripts.UI.Slots.Monkey2.BonusGame;
using Monkey2InfoBox = Slots.Scripts.UI.Slots.Monkey2.ReelsInfoBoxController;
using Monkey2DoubleInfoBox = Slots.Scripts.UI.Slots.Monkey2.DoubleInfoBoxAnimator;

namespace Host
{
    public static class Monkey2
    {
        /// <summary>
        /// Builds the Monkey2 slot's scene parts: the reel info box, the animated monkey, mushroom
        /// and butterfly, the double game's info box and the bonus game.
        /// </summary>
        [Slot("monkey2")]
        public static void Build(SlotController controller, Dictionary<string, Action<string>> buttons)
        {
            // Registers "supergame" with bonus symbol 9, on both the controller and the current
            // game state.
            NewSlots.BonusGames(controller, "supergame");
            var main = controller.mainGame;
            // The info box is built inactive. states follows the name order given, so states[1] is
            // the WinLine state.
            var infoBox = NewSlots.InfoBox<Monkey2InfoBox>(main, out var states, "Idle", "WinLine", "TakeOrWin", "Rotate1", "Rotate2");
            SlotScene.Set(infoBox, "lineNumber", NewSlots.Number(states[1], "Line"));
            SlotScene.Set(infoBox, "winPrize", NewSlots.Number(states[1], "Prize"));
            var icons = Scenes.Child(states[1], "Icons");
            SlotScene.Set(infoBox, "iconsRoot", icons.transform);
            SlotScene.Set(infoBox, "afterIconsTr", Scenes.Child(states[1], "AfterIcons").transform);
            // Creates five icon renderers 0.5 apart, at x = 0, 0.5, 1.0, 1.5 and 2.0.
            SlotScene.Set(infoBox, "icons", Enumerable.Range(0, 5).Select(i =>
            {
                var icon = Scenes.Child(icons, "Icon" + i);
                icon.transform.localPosition = new Vector3(i * 0.5f, 0f, 0f);
                return icon.AddComponent<SpriteRenderer>();
            }).ToArray());
            // Loads eleven sprites, symbol1 to symbol11, so index 0 holds symbol1.
            SlotScene.Set(infoBox, "reelIcons", Enumerable.Range(1, 11).Select(i => NewSlots.Art("Slots/symbol" + i)).ToArray());
            // The box is shown only after all its fields are set, so its script wakes with them in
            // place.
            infoBox.gameObject.SetActive(true);

            // The mushroom is built before the monkey because the monkey's mushroomAniController
            // refers to it.
            var mushroomObject = NewSlots.Off(main, "Mushroom");
            var mushroom = mushroomObject.AddComponent<MushroomController>();
            SlotScene.Set(mushroom, "animator", mushroomObject.AddComponent<Animator>());
            var monkeyObject = NewSlots.Off(main, "Monkey");
            var monkey = monkeyObject.AddComponent<MonkeyController>();
            var monkeyAnimator = Scenes.Child(monkeyObject, "Body");
            monkeyAnimator.AddComponent<SpriteRenderer>();
            SlotScene.Set(monkey, "animator", monkeyAnimator.AddComponent<Animator>());
            SlotScene.Set(monkey, "mushroomAniController", mushroom);
            SlotScene.Set(monkey, "defaultMonkeySprite", NewSlots.Art("Monkey2/monkey"));
            var butterflyObject = NewSlots.Off(main, "Butterfly");
            SlotScene.Set(butterflyObject.AddComponent<ButterflyController>(), "animator", butterflyObject.AddComponent<Animator>());
            Scenes.Child(main, "Rope").AddComponent<RopeAnimation>();
            // These three objects were created inactive and are shown together only once every
            // field is set.
            foreach (var part in new[] { mushroomObject, monkeyObject, butterflyObject })
            {
                part.SetActive(true);
            }

            BuildDouble(controller);
            // BonusRoot makes an inactive Bonus child the controller's bonusGame. StartBonus then
            // gives it a MainBonusController whose only game is the one BuildBonus returns.
            var root = NewSlots.BonusRoot(controller);
            NewSlots.StartBonus(root, BuildBonus(root, buttons));
        }

        /// <summary>
        /// Builds the five-card double game's info box while it is inactive, shows it, and makes it
        /// the risk controller's animator.
        /// </summary>
        private static void BuildDouble(SlotController controller)
        {
            var risk = controller.riskGame;
            var box = NewSlots.Off(risk, "InfoBox");
            var animator = box.AddComponent<Monkey2DoubleInfoBox>();
            var won = Scenes.Child(box, "Won");
            won.AddComponent<Animator>();
            SlotScene.Set(animator, "showWhenWin", won);
            SlotScene.Set(animator, "showWhenLoss", Scenes.Child(box, "Lost"));
            SlotScene.Set(animator, "showWhenForward", Scenes.Child(box, "Forward"));
            var doubleTo = Scenes.Child(box, "DoubleTo");
            SlotScene.Set(animator, "doubleTo", doubleTo);
            SlotScene.Set(animator, "doubleToValue", NewSlots.Number(doubleTo, "Value"));
            box.SetActive(true);
            risk.transform.Find("FiveCards").GetComponent<FiveCardsRiskController>().animator = animator;
        }

        /// <summary>
        /// Builds the two-stage bonus game: five ropes on stage 0, then two places on stage 1. It
        /// also binds the typed `pick` word to them.
        /// </summary>
        private static Monkey2BonusGame BuildBonus(GameObject root, Dictionary<string, Action<string>> buttons)
        {
            var go = NewSlots.Off(root, "Monkey2");
            var game = go.AddComponent<Monkey2BonusGame>();
            game.keyName = "supergame";
            // Creates Stage0 and Stage1, both active inside the inactive game object.
            var stages = NewSlots.Children(go, "Stage", 2);
            // Rope objects are named from 1 (Rope1 to Rope5), but array indices start at 0.
            var ropes = Enumerable.Range(1, 5).Select(i => NewSlots.Tap(stages[0], "Rope" + i)).ToArray();
            var places = new[] { NewSlots.Tap(stages[1], "LeftPlace"), NewSlots.Tap(stages[1], "RightPlace") };
            // Stores seven colliders: the five ropes first, then the left and right places.
            SlotScene.Set(game, "colliders", ropes.Concat(places).ToArray());
            SlotScene.Set(game, "bonusStages", stages);
            SlotScene.Set(game, "ropes", ropes.Select(rope => Scenes.Child(rope.gameObject, "Rope")).ToArray());
            // Where the monkeys stand: before the ropes, then under each of them.
            SlotScene.Set(game, "monkeyPos", NewSlots.Children(stages[0], "MonkeyAt", 6).Select(p => p.transform).ToArray());
            var monkeys = Scenes.Child(stages[0], "Monkeys");
            SlotScene.Set(game, "monkeysRoot", monkeys.transform);
            SlotScene.Set(game, "monkeys", NewSlots.Animators(monkeys, "Monkey", 2));
            SlotScene.Set(game, "ropePrizes", Enumerable.Range(0, 5).Select(i => NewSlots.Number(stages[0], "Prize" + i)).ToArray());
            SlotScene.Set(game, "fallingStuff", Scenes.Child(stages[0], "Falling").AddComponent<SpriteRenderer>());
            // Index 0 is the hat sprite and index 1 is the banana.
            SlotScene.Set(game, "fallingStuffSprites", new[] { NewSlots.Art("Monkey2/hat"), NewSlots.Art("Monkey2/banana") });
            SlotScene.Set(game, "stage2prize", NewSlots.Number(stages[1], "Prize"));
            SlotScene.Set(game, "dareTitle", Scenes.Child(stages[1], "Dare"));
            SlotScene.Set(game, "idols", NewSlots.Animators(stages[1], "Idol", 2));
            SlotScene.Set(game, "monkey2", Scenes.Child(stages[1], "Monkey").AddComponent<Animator>());
            // Taps numbers only the spots whose object is shown. While the rope stage is up, "pick
            // 2" sends OnPressedRope2. If only the place stage is shown, "pick 1" sends
            // OnPressedLeftPlace. An empty argument counts as 1, and a spot with a disabled
            // collider only logs.
            NewSlots.Taps(buttons, "pick", ropes.Select((rope, i) => (rope, (Component)game, "OnPressedRope" + (i + 1)))
                .Concat(new[] { (places[0], (Component)game, "OnPressedLeftPlace"), (places[1], (Component)game, "OnPressedRightPlace") }).ToArray());
            return game;
        }
    }
}
