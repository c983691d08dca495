// The Resident slot's own part of the slot scene: the info box and the man over the reels, the
// double game's step values, cards, man and info box, and the bonus game (four safes, then one of
// two doors). Typed words in the bonus game: `pick N`.
using System;
using System.Collections.Generic;
using System.Linq;
using Slots.Scripts.UI.Slots.Resident;
using UnitySlot;
using UnityEngine;
using ResidentBonusGame = Slots.Scripts.UI.Slots.Resident.BonusGame;
using ResidentInfoBox = Slots.Scripts.UI.Slots.Resident.ReelsInfoBoxController;
using ResidentMan = Slots.Scripts.UI.Slots.Resident.ManAnimator;
using ResidentDoubleInfoBox = Slots.Scripts.UI.Slots.Resident.DoubleInfoBoxAnimator;

namespace Host
{
    public static class Resident
    {
        /// <summary>
        /// Build sets up the reels' parts, then the double game, then the bonus. The man and the
        /// double game's info box and man are set active only after all their fields are set.
        /// </summary>
        [Slot("resident")]
        public static void Build(SlotController controller, Dictionary<string, Action<string>> buttons)
        {
            // "supergame" is the same key the bonus game takes as keyName below.
            NewSlots.BonusGames(controller, "supergame");
            var main = controller.mainGame;
            // states holds the info box's state objects in the order of the names given. states[1]
            // is therefore WinLine, which is where the line's number and score labels go.
            var infoBox = NewSlots.InfoBox<ResidentInfoBox>(main, out var states, "Idle", "WinLine");
            infoBox.LineNumberLabel = Scenes.Child(states[1], "Line").AddComponent<UILabel>();
            infoBox.LineScoreLabel = Scenes.Child(states[1], "Score").AddComponent<UILabel>();
            infoBox.gameObject.SetActive(true);
            var manObject = NewSlots.Off(main, "Man");
            var man = manObject.AddComponent<ResidentMan>();
            SlotScene.Set(man, "manAnimator", manObject.AddComponent<Animator>());
            SlotScene.Set(man, "fireExAnimator", Scenes.Child(manObject, "FireExtinguisher").AddComponent<Animator>());
            SlotScene.Set(man, "steam", Scenes.Child(manObject, "Steam").AddComponent<Animator>());
            manObject.SetActive(true);

            BuildDouble(controller);
            var root = NewSlots.BonusRoot(controller);
            NewSlots.StartBonus(root, BuildBonus(root, buttons));
        }

        private static void BuildDouble(SlotController controller)
        {
            var risk = controller.riskGame;
            // The callback gives each step controller one Value child per possible double,
            // RiskStepController.MAX_DOUBLES_COUNT of them.
            var game = NewSlots.FiveCards<ResidentRiskStepController>(controller,
                step => SlotScene.Set(step, "riskValues", NewSlots.Children(step.gameObject, "Value", RiskStepController.MAX_DOUBLES_COUNT, false)));
            NewSlots.Cards<ResidentCardController>(game, card =>
            {
                card.ValueSprites = NewSlots.Sprites("Resident/value", 13);
                card.SuitSprites = NewSlots.Sprites("Resident/suit", 4);
                card.JokerSprite = NewSlots.Art("Resident/joker");
                card.CardTopRight2Part = Scenes.Child(card.gameObject, "Corner").AddComponent<SpriteRenderer>();
                // Three per suit for jacks, queens and kings (and the joker's above them).
                card.TopRight2CornerSprites = NewSlots.Sprites("Resident/corner", 16);
            });
            var box = NewSlots.Off(risk, "InfoBox");
            var infoBox = box.AddComponent<ResidentDoubleInfoBox>();
            SlotScene.Set(infoBox, "waitForPlayer", Scenes.Child(box, "Choose"));
            SlotScene.Set(infoBox, "showWhenLoss", Scenes.Child(box, "Lost"));
            SlotScene.Set(infoBox, "winPrizes", new[] { Scenes.Child(box, "DoubleTo").AddComponent<UILabel>() });
            // The double game's man uses two Man animators and has the info box as its
            // sub-animator. game.animator is set only after both are made active.
            var man = NewSlots.Off(risk, "Man").AddComponent<DoubleManAnimator>();
            SlotScene.Set(man, "mans", NewSlots.Animators(man.gameObject, "Man", 2));
            SlotScene.Set(man, "subAnimator", infoBox);
            box.SetActive(true);
            man.gameObject.SetActive(true);
            game.animator = man;
        }

        private static ResidentBonusGame BuildBonus(GameObject root, Dictionary<string, Action<string>> buttons)
        {
            var go = NewSlots.Off(root, "Resident");
            var game = go.AddComponent<ResidentBonusGame>();
            game.keyName = "supergame";
            // Stage 0 holds the four safes with their men, contents and prizes. Stage 1 holds the
            // two doors, the man and the door prizes.
            var stages = NewSlots.Children(go, "Stage", 2);
            // The safes are named Safe1 to Safe4, counting from one, while the prize numbers below
            // are Prize0 to Prize3.
            var safes = Enumerable.Range(1, 4).Select(i => NewSlots.Tap(stages[0], "Safe" + i)).ToArray();
            var doors = new[] { NewSlots.Tap(stages[1], "LeftDoor"), NewSlots.Tap(stages[1], "RightDoor") };
            // colliders holds six entries: the four safes first, then the left and right door. The
            // pick list at the end keeps the same order.
            SlotScene.Set(game, "colliders", safes.Concat(doors).ToArray());
            SlotScene.Set(game, "bonusStages", stages);
            // The idle characters, then the ones at a safe.
            SlotScene.Set(game, "mans", NewSlots.Animators(stages[0], "Man", 4));
            SlotScene.Set(game, "safes", safes.Select(safe => safe.gameObject.AddComponent<Animator>()).ToArray());
            SlotScene.Set(game, "safeManPositions", NewSlots.Children(stages[0], "ManAt", 4).Select(p => p.transform).ToArray());
            SlotScene.Set(game, "stuffInSafe", NewSlots.Animators(stages[0], "Stuff", 4));
            SlotScene.Set(game, "safePrizes", Enumerable.Range(0, 4).Select(i => NewSlots.Number(stages[0], "Prize" + i)).ToArray());
            SlotScene.Set(game, "doors", doors.Select(door => door.gameObject).ToArray());
            SlotScene.Set(game, "door_pers", NewSlots.Animators(stages[1], "Person", 2));
            SlotScene.Set(game, "hearts", NewSlots.Animators(stages[1], "Heart", 2));
            SlotScene.Set(game, "man", Scenes.Child(stages[1], "Man").AddComponent<Animator>());
            // Where the man stands: before the doors, then at each of them.
            SlotScene.Set(game, "manPositions", NewSlots.Children(stages[1], "ManAt", 3).Select(p => p.transform).ToArray());
            SlotScene.Set(game, "doorWinTables", NewSlots.Children(stages[1], "WinTable", 2));
            SlotScene.Set(game, "doorWinPrizes", Enumerable.Range(0, 2).Select(i => NewSlots.Number(stages[1], "DoorPrize" + i)).ToArray());
            // Each safe is tied to its own handler on the bonus game, OnPressedSafe1 to
            // OnPressedSafe4 built from i + 1. The doors are tied to OnPressedLeftDoor and
            // OnPressedRightDoor.
            NewSlots.Taps(buttons, "pick", safes.Select((safe, i) => (safe, (Component)game, "OnPressedSafe" + (i + 1)))
                .Concat(new[] { (doors[0], (Component)game, "OnPressedLeftDoor"), (doors[1], (Component)game, "OnPressedRightDoor") }).ToArray());
            return game;
        }
    }
}
