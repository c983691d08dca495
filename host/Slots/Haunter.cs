// The Haunter slot's own part of the slot scene: the info box and the man over the reels, the
// double game's man and cloud, info box, step numbers and cards, and the bonus game (five caps,
// then one of two covers). Typed words in the bonus game: `pick N`.
using System;
using System.Collections.Generic;
using System.Linq;
using Slots.Scripts.UI.Slots.Haunter;
using UnitySlot;
using UnityEngine;
using HaunterBonusGame = Slots.Scripts.UI.Slots.Haunter.BonusGame;
using HaunterInfoBox = Slots.Scripts.UI.Slots.Haunter.ReelsInfoBoxController;
using HaunterMan = Slots.Scripts.UI.Slots.Haunter.ManAnimator;

namespace Host
{
    public static class Haunter
    {
        /// <summary>
        /// Build is tagged with the slot key "haunter". It wires the main game's info box and man
        /// first, then the double game, then the bonus game. The bonus root is made once, filled by
        /// BuildBonus, and the result is handed to StartBonus.
        /// </summary>
        [Slot("haunter")]
        public static void Build(SlotController controller, Dictionary<string, Action<string>> buttons)
        {
            // "supergame" is the same key that BuildBonus later puts in the bonus game's keyName.
            NewSlots.BonusGames(controller, "supergame");
            var main = controller.mainGame;
            // InfoBox hands back its state objects in the order they are named, so states[1] is
            // the "WinLine" state that receives the line and score labels.
            var infoBox = NewSlots.InfoBox<HaunterInfoBox>(main, out var states, "Idle", "WinLine");
            infoBox.LineNumberLabel = Scenes.Child(states[1], "Line").AddComponent<UILabel>();
            infoBox.LineScoreLabel = Scenes.Child(states[1], "Score").AddComponent<UILabel>();
            // The box is switched on only after both labels are attached, so its script already
            // has them when it is enabled.
            infoBox.gameObject.SetActive(true);
            var manObject = NewSlots.Off(main, "Man");
            // The Animator is added to the man's own object and handed to his script as
            // "manAnimator" before the object is turned on.
            SlotScene.Set(manObject.AddComponent<HaunterMan>(), "manAnimator", manObject.AddComponent<Animator>());
            manObject.SetActive(true);

            BuildDouble(controller);
            var root = NewSlots.BonusRoot(controller);
            NewSlots.StartBonus(root, BuildBonus(root, buttons));
        }

        private static void BuildDouble(SlotController controller)
        {
            var risk = controller.riskGame;
            // Each step of the five-card double game gets its "Number" children, MAX_DOUBLES_COUNT
            // of them, as "stepNumbers".
            var game = NewSlots.FiveCards<HaunterRiskStepController>(controller,
                step => SlotScene.Set(step, "stepNumbers", NewSlots.Children(step.gameObject, "Number", RiskStepController.MAX_DOUBLES_COUNT, false)));
            NewSlots.Cards<HaunterCardController>(game, card =>
            {
                // Each card has four top and four bottom sprites, and fourteen centre sprites for
                // each of the four colours.
                card.TopCards = NewSlots.Sprites("Haunter/top", 4);
                card.BottomCards = NewSlots.Sprites("Haunter/bottom", 4);
                // Values 2..14 and the joker.
                card.CenterYellowCards = NewSlots.Sprites("Haunter/yellow", 14);
                card.CenterGreenCards = NewSlots.Sprites("Haunter/green", 14);
                card.CenterBlueCards = NewSlots.Sprites("Haunter/blue", 14);
                card.CenterRedCards = NewSlots.Sprites("Haunter/red", 14);
            });
            // The double game's man gets two Animators, one on himself and one on his "Cloud"
            // child. He then becomes the game's animator, which drives both.
            var man = NewSlots.Off(risk, "Man").AddComponent<ManDoubleAnimator>();
            SlotScene.Set(man, "manAnimator", man.gameObject.AddComponent<Animator>());
            SlotScene.Set(man, "cloudAnimator", Scenes.Child(man.gameObject, "Cloud").AddComponent<Animator>());
            man.gameObject.SetActive(true);
            game.animator = man;
            var box = NewSlots.Off(risk, "InfoBox");
            // The order of objState matters: index 0 is the "Choose" object and index 1 is the
            // "Lost" object.
            box.AddComponent<DoubleInfoBoxController>().objState = new[] { Scenes.Child(box, "Choose"), Scenes.Child(box, "Lost") };
            box.SetActive(true);
        }

        /// <summary>
        /// The bonus game has two stages. Stage 0 holds five caps with their coefficients, and
        /// stage 1 holds two covers with dashes, bones, arrows, the cloud and a closing collider.
        /// </summary>
        private static HaunterBonusGame BuildBonus(GameObject root, Dictionary<string, Action<string>> buttons)
        {
            var go = NewSlots.Off(root, "Haunter");
            var game = go.AddComponent<HaunterBonusGame>();
            game.keyName = "supergame";
            var stages = NewSlots.Children(go, "Stage", 2);
            // The caps are named Cap1..Cap5, but their coefficients are Coef0..Coef4, so caps[i]
            // pairs with Coef i.
            var caps = Enumerable.Range(1, 5).Select(i => NewSlots.Tap(stages[0], "Cap" + i)).ToArray();
            var covers = new[] { NewSlots.Tap(stages[1], "LeftCover"), NewSlots.Tap(stages[1], "RightCover") };
            // Only the five caps go into "colliders". The two covers are reached only through the
            // typed words.
            SlotScene.Set(game, "colliders", caps);
            SlotScene.Set(game, "bonusStages", stages);
            SlotScene.Set(game, "stage1Caps", caps.Select(cap => cap.gameObject.AddComponent<Animator>()).ToArray());
            SlotScene.Set(game, "WinValue", NewSlots.Number(go, "Win"));
            SlotScene.Set(game, "CapsCoeffs", Enumerable.Range(0, 5).Select(i => NewSlots.Number(stages[0], "Coef" + i)).ToArray());
            SlotScene.Set(game, "man", Scenes.Child(go, "Man").AddComponent<Animator>());
            SlotScene.Set(game, "dashCovers", covers.Select(cover => Scenes.Child(cover.gameObject, "Cover")).ToArray());
            SlotScene.Set(game, "dashAni", NewSlots.Animators(stages[1], "Dash", 2));
            SlotScene.Set(game, "dashBones", NewSlots.Children(stages[1], "Bones", 2));
            SlotScene.Set(game, "arrowAni", Scenes.Child(stages[1], "Arrows").AddComponent<Animator>());
            SlotScene.Set(game, "manCloud", Scenes.Child(stages[1], "Cloud").AddComponent<Animator>());
            SlotScene.Set(game, "lightedArrows", NewSlots.Children(stages[1], "LightedArrow", 2));
            SlotScene.Set(game, "bonusOverCollider", Scenes.Child(stages[1], "BonusOver").AddComponent<BoxCollider>());
            // The "pick" list has seven entries in this order: caps 1..5 calling
            // OnPressedCap1..OnPressedCap5, then the left cover, then the right cover.
            NewSlots.Taps(buttons, "pick", caps.Select((cap, i) => (cap, (Component)game, "OnPressedCap" + (i + 1)))
                .Concat(new[] { (covers[0], (Component)game, "OnPressedLeftCover"), (covers[1], (Component)game, "OnPressedRightCover") }).ToArray());
            return game;
        }
    }
}
