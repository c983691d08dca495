// The Keks slot's own part of the slot scene: the info box over the reels (the won line's symbols),
// the cat and the granny, the double game's step number, info box and characters, and the bonus game
// (five ovens, then one of two bushes). Typed words in the bonus game: `pick N`.
using System;
using System.Collections.Generic;
using System.Linq;
using Slots.Scripts.UI.Slots.Keks;
using UnitySlot;
using UnityEngine;
using KeksBonusGame = Slots.Scripts.UI.Slots.Keks.BonusGame;
using KeksInfoBox = Slots.Scripts.UI.Slots.Keks.ReelsInfoBoxController;
using KeksDoubleInfoBox = Slots.Scripts.UI.Slots.Keks.DoubleInfoBoxController;

namespace Host
{
    public static class Keks
    {
        /// <summary>
        /// Build is tagged with the slot key "keks". It builds the main game's info box and
        /// characters, then the double game, then the bonus game on its own root.
        /// </summary>
        [Slot("keks")]
        public static void Build(SlotController controller, Dictionary<string, Action<string>> buttons)
        {
            NewSlots.BonusGames(controller, "supergame");
            var main = controller.mainGame;
            var infoBox = NewSlots.InfoBox<KeksInfoBox>(main, out var states, "Idle", "WinLine");
            // states[1] is the "WinLine" state. It gets the line label, the prize label, and the
            // "Icons" root with its five renderers Icon0..Icon4.
            SlotScene.Set(infoBox, "lineNumber", Scenes.Child(states[1], "Line").AddComponent<UILabel>());
            SlotScene.Set(infoBox, "winPrize", Scenes.Child(states[1], "Prize").AddComponent<UILabel>());
            var icons = Scenes.Child(states[1], "Icons");
            SlotScene.Set(infoBox, "iconsRoot", icons.transform);
            SlotScene.Set(infoBox, "icons", Enumerable.Range(0, 5).Select(i => Scenes.Child(icons, "Icon" + i).AddComponent<SpriteRenderer>()).ToArray());
            // Range(1, 11) yields 1..11, so reelIcons[0] is Slots/symbol1 and reelIcons[10] is
            // Slots/symbol11.
            SlotScene.Set(infoBox, "reelIcons", Enumerable.Range(1, 11).Select(i => NewSlots.Art("Slots/symbol" + i)).ToArray());
            infoBox.gameObject.SetActive(true);
            // Characters makes a new cat and granny under whatever parent it is given. The main
            // game and the double game therefore each get their own pair. Here the returned pair
            // is not used.
            Characters(main);

            BuildDouble(controller);
            var root = NewSlots.BonusRoot(controller);
            NewSlots.StartBonus(root, BuildBonus(root, buttons));
        }

        // The cat and the granny, with the children their clips' events come from.
        private static (Cat_Animation_Logic, Granny_Animation_Logic) Characters(GameObject parent)
        {
            // The cat and granny are built under Off objects. Each gets its logic script, its
            // Animator and a "Clips" child before both are switched on together.
            var catObject = NewSlots.Off(parent, "Cat");
            var cat = catObject.AddComponent<Cat_Animation_Logic>();
            cat.CatAnimator = catObject.AddComponent<Animator>();
            Scenes.Child(catObject, "Clips").AddComponent<Cat_Animation_Events>();
            var grannyObject = NewSlots.Off(parent, "Granny");
            var granny = grannyObject.AddComponent<Granny_Animation_Logic>();
            granny.GrannyAnimator = grannyObject.AddComponent<Animator>();
            // Only the granny gets an extra reference, her "Eyes" child.
            granny.GrannyEyes = Scenes.Child(grannyObject, "Eyes");
            Scenes.Child(grannyObject, "Clips").AddComponent<Granny_Animation_Events>();
            catObject.SetActive(true);
            grannyObject.SetActive(true);
            return (cat, granny);
        }

        private static void BuildDouble(SlotController controller)
        {
            var risk = controller.riskGame;
            // Each step of the five-card double game gets a single "Number" as "stepNumber".
            var game = NewSlots.FiveCards<KeksRiskStepController>(controller,
                step => SlotScene.Set(step, "stepNumber", NewSlots.Number(step.gameObject, "Number")));
            var (cat, granny) = Characters(risk);
            // The double game's character animator is given the logic scripts from the risk game's
            // own pair. It then becomes the game's animator.
            var characters = NewSlots.Off(risk, "Characters").AddComponent<DoubleGameCharacterAnimator>();
            characters.catLogic = cat;
            characters.grannyLogic = granny;
            characters.gameObject.SetActive(true);
            game.animator = characters;
            var box = NewSlots.Off(risk, "InfoBox");
            var infoBox = box.AddComponent<KeksDoubleInfoBox>();
            // Index 0 of objState is "Choose" and index 1 is "Lost". "doubleToValues" is a
            // one-element array holding the "DoubleTo" label.
            infoBox.objState = new[] { Scenes.Child(box, "Choose"), Scenes.Child(box, "Lost") };
            SlotScene.Set(infoBox, "doubleToValues", new[] { Scenes.Child(box, "DoubleTo").AddComponent<UILabel>() });
            box.SetActive(true);
        }

        private static KeksBonusGame BuildBonus(GameObject root, Dictionary<string, Action<string>> buttons)
        {
            var go = NewSlots.Off(root, "Keks");
            var game = go.AddComponent<KeksBonusGame>();
            game.keyName = "supergame";
            var stages = NewSlots.Children(go, "Stage", 2);
            // The ovens are named Oven1..Oven5 and the bushes Bush1 and Bush2. Their colliders all
            // go into "colliders", seven in all, ovens first.
            var ovens = Enumerable.Range(1, 5).Select(i => NewSlots.Tap(stages[0], "Oven" + i)).ToArray();
            var bushes = new[] { NewSlots.Tap(stages[1], "Bush1"), NewSlots.Tap(stages[1], "Bush2") };
            SlotScene.Set(game, "colliders", ovens.Concat(bushes).ToArray());
            SlotScene.Set(game, "bonusStages", stages);
            SlotScene.Set(game, "cat", Scenes.Child(stages[0], "Cat").AddComponent<Animator>());
            SlotScene.Set(game, "granny", Scenes.Child(stages[0], "Granny").AddComponent<Animator>());
            SlotScene.Set(game, "grannyBottom", Scenes.Child(stages[0], "GrannyBottom").AddComponent<Animator>());
            // Stage 0 has five granny positions, one for each oven. Stage 1 has two, matching its
            // two bushes.
            SlotScene.Set(game, "grannyPositions", NewSlots.Children(stages[0], "GrannyAt", 5).Select(p => p.transform).ToArray());
            // Each oven's tap object also gets its own SpriteRenderer and Animator. The Animators,
            // in oven order, become "ovens".
            SlotScene.Set(game, "ovens", ovens.Select(oven =>
            {
                oven.gameObject.AddComponent<SpriteRenderer>();
                return oven.gameObject.AddComponent<Animator>();
            }).ToArray());
            SlotScene.Set(game, "ovenStuffs", NewSlots.Animators(stages[0], "Stuff", 5));
            // The prize numbers are named Prize0..Prize4, so ovens[i] pairs with Prize i.
            SlotScene.Set(game, "ovenPrizes", Enumerable.Range(0, 5).Select(i => NewSlots.Number(stages[0], "Prize" + i)).ToArray());
            SlotScene.Set(game, "grannies2", NewSlots.Animators(stages[1], "Granny", 2));
            SlotScene.Set(game, "granny2Points", NewSlots.Children(stages[1], "GrannyAt", 2).Select(p => p.transform).ToArray());
            SlotScene.Set(game, "arrows", NewSlots.Children(stages[1], "Arrow", 2));
            SlotScene.Set(game, "stage2WinPrize", NewSlots.Number(stages[1], "Prize"));
            // Stage 1 has two wolf positions and a single wolf Animator.
            SlotScene.Set(game, "wolfPoints", NewSlots.Children(stages[1], "WolfAt", 2).Select(p => p.transform).ToArray());
            SlotScene.Set(game, "wolf", Scenes.Child(stages[1], "Wolf").AddComponent<Animator>());
            // The "pick" list has seven entries: ovens 1..5 calling
            // OnPressedOven1..OnPressedOven5, then the bushes calling OnPressedBush1 and
            // OnPressedBush2.
            NewSlots.Taps(buttons, "pick", ovens.Select((oven, i) => (oven, (Component)game, "OnPressedOven" + (i + 1)))
                .Concat(bushes.Select((bush, i) => (bush, (Component)game, "OnPressedBush" + (i + 1)))).ToArray());
            return game;
        }
    }
}
