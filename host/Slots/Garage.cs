// The Garage slot's own part of the slot scene: the info box over the reels (with the double keys'
// arrows), the two bonus games (keys: two boxes, five locks, the gates and the super key; boxes:
// five boxes and three red columns) and the double game's info box and animators.
// Typed words in a bonus game: `pick N` (a box), `superkey`.
using System;
using System.Collections.Generic;
using System.Linq;
using Slots.Scripts.UI.Slots.Garage;
using UnitySlot;
using UnityEngine;
using GarageManAnimator = Slots.Scripts.UI.Slots.Garage.ManAnimator;
using GarageDoubleInfoBoxAnimator = Slots.Scripts.UI.Slots.Garage.DoubleInfoBoxAnimator;

namespace Host
{
    /// <summary>
    /// Wires Garage's info box, its double game and its two bonus games under one bonus root. It
    /// then maps "pick" to the left and right boxes of the keys game and the five boxes of the
    /// boxes game.
    /// </summary>
    public static class Garage
    {
        [Slot("garage")]
        public static void Build(SlotController controller, Dictionary<string, Action<string>> buttons)
        {
            // The two key names match the keyName fields set in BuildKeys and BuildBoxes.
            NewSlots.BonusGames(controller, "selectkey", "selectbox");
            BuildInfoBox(controller.mainGame);
            BuildDouble(controller);

            var root = NewSlots.BonusRoot(controller);
            var keys = BuildKeys(root, buttons);
            // BuildBoxes hands back the five box colliders so they can join the "pick" list.
            var boxes = BuildBoxes(root, out var boxSpots);
            NewSlots.StartBonus(root, keys, boxes);
            var spots = new[] { (keys.transform.Find("LeftBox").GetComponent<Collider>(), (Component)keys, "OnPressedLeftBox"),
                (keys.transform.Find("RightBox").GetComponent<Collider>(), keys, "OnPressedRightBox") };
            // The pick list runs: left box, right box, then Box1..Box5. Box i+1 calls "OnPressed"
            // + (i + 1); for i = 0 that is OnPressed1.
            NewSlots.Taps(buttons, "pick", spots.Concat(boxSpots.Select((spot, i) => (spot, (Component)boxes, "OnPressed" + (i + 1)))).ToArray());
        }

        private static void BuildInfoBox(GameObject main)
        {
            // States come back in the listed order: states[2] is WinLine and states[5] is
            // TwoLocks.
            var infoBox = NewSlots.InfoBox<ReelsInfoBoxController>(main, out var states,
                "Idle", "Spin", "WinLine", "Double", "BonusLock", "TwoLocks", "SpinAfterBoxes");
            var go = infoBox.gameObject;
            infoBox.LineNumberLabel = Scenes.Child(states[2], "Line").AddComponent<UILabel>();
            infoBox.LineScoreLabel = Scenes.Child(states[2], "Score").AddComponent<UILabel>();

            // Two locks: an arrow per double key saved, and the back that lights up at nine.
            states[5].SetActive(false);
            var superKeyState = states[5].AddComponent<ReelsInfoBoxSuperKeyState>();
            // One arrow animator per double key needed for the super key, each given a
            // SpriteRenderer below.
            var arrows = NewSlots.Animators(states[5], "Arrow", BonusGameKeys.DOUBLE_KEYS_FOR_SUPER_KEY);
            foreach (var arrow in arrows)
            {
                arrow.gameObject.AddComponent<SpriteRenderer>();
            }
            SlotScene.Set(superKeyState, "arrows", arrows);
            // Index 0 is the keys art and index 1 is the super key art.
            SlotScene.Set(superKeyState, "backForSuperKeyInfo", new[] { NewSlots.Art("Garage/keys"), NewSlots.Art("Garage/superkey") });
            SlotScene.Set(superKeyState, "backForSuperKey", Scenes.Child(states[5], "Back").AddComponent<SpriteRenderer>());
            go.SetActive(true);
        }

        /// <summary>
        /// Builds the keys game, hidden under the bonus root. Its tap colliders are the two boxes
        /// and the super key, and the super key is also bound to the "superkey" word.
        /// </summary>
        private static BonusGameKeys BuildKeys(GameObject root, Dictionary<string, Action<string>> buttons)
        {
            var go = NewSlots.Off(root, "Keys");
            var keys = go.AddComponent<BonusGameKeys>();
            keys.keyName = "selectkey";
            var boxTaps = new[] { NewSlots.Tap(go, "LeftBox"), NewSlots.Tap(go, "RightBox") };
            var superKey = NewSlots.Tap(go, "SuperKey");
            // Collider order: left box, right box, super key.
            SlotScene.Set(keys, "colliders", new[] { boxTaps[0], boxTaps[1], superKey });
            SlotScene.Set(keys, "boxes", NewSlots.Animators(go, "Box", 2));
            SlotScene.Set(keys, "locks", NewSlots.Animators(go, "Lock", BonusGameKeys.LOCKS_COUNT));
            // One coefficient number per lock, Coef0 upward, the same count as the locks.
            SlotScene.Set(keys, "coeffNumbers", Enumerable.Range(0, BonusGameKeys.LOCKS_COUNT).Select(i => NewSlots.Number(go, "Coef" + i)).ToArray());
            SlotScene.Set(keys, "inviteObjects", NewSlots.Children(go, "Invite", 2));
            var invite = Scenes.Child(go, "InviteBlock");
            SlotScene.Set(keys, "inviteBlock", invite.transform);
            // One invite block position per lock.
            SlotScene.Set(keys, "inviteBlockPositions", NewSlots.Children(go, "InvitePosition", BonusGameKeys.LOCKS_COUNT).Select(p => p.transform).ToArray());
            SlotScene.Set(keys, "pressButtonsTitles", NewSlots.Children(go, "Title", 2));
            var gates = Scenes.Child(go, "Gates");
            gates.AddComponent<SpriteRenderer>();
            SlotScene.Set(keys, "gates", gates.AddComponent<Animator>());
            SlotScene.Set(keys, "cars", NewSlots.Children(go, "Car", 2));
            SlotScene.Set(keys, "prizeWinValue", Scenes.Child(go, "Prize").AddComponent<UILabel>());
            SlotScene.Set(keys, "superKey", superKey.gameObject);
            // The "superkey" word taps the super key collider and calls OnPressedSuperKey on the
            // keys game.
            NewSlots.Taps(buttons, "superkey", (superKey, keys, "OnPressedSuperKey"));
            return keys;
        }

        /// <summary>
        /// Builds the boxes game. It returns the script and passes the five box colliders out
        /// through spots.
        /// </summary>
        private static BonusGameBoxes BuildBoxes(GameObject root, out Collider[] spots)
        {
            var go = NewSlots.Off(root, "Boxes");
            var boxes = go.AddComponent<BonusGameBoxes>();
            boxes.keyName = "selectbox";
            // Colliders Box1..Box5 come out in that order, so spots[0] is Box1.
            spots = Enumerable.Range(1, 5).Select(i => NewSlots.Tap(go, "Box" + i)).ToArray();
            SlotScene.Set(boxes, "colliders", spots);
            SlotScene.Set(boxes, "closedBoxes", NewSlots.Animators(go, "Closed", 5));
            SlotScene.Set(boxes, "openedBoxes", NewSlots.Animators(go, "Opened", 5));
            // Five opened flags, all false at the start.
            SlotScene.Set(boxes, "openedBoxesFlags", new bool[5]);
            SlotScene.Set(boxes, "redColumns", NewSlots.Animators(go, "Column", 3));
            SlotScene.Set(boxes, "redColumnsBase", NewSlots.Children(go, "ColumnBase", 3));
            // Five red coefficients next to three red columns with three column prizes.
            SlotScene.Set(boxes, "redCoeffs", Enumerable.Range(0, 5).Select(i => NewSlots.Number(go, "Coef" + i)).ToArray());
            SlotScene.Set(boxes, "redColumnPrizes", Enumerable.Range(0, 3).Select(i => NewSlots.Number(go, "ColumnPrize" + i)).ToArray());
            return boxes;
        }

        // The double game's info box and animators: the man passes each outcome on to the cloud and
        // to the info box, which marks the step.
        private static void BuildDouble(SlotController controller)
        {
            var risk = controller.riskGame;
            var cloud = Scenes.Child(risk, "Cloud");
            var cloudAnimator = NewSlots.Off(risk, "CloudAnimator").AddComponent<DoubleCloudAnimator>();
            SlotScene.Set(cloudAnimator, "cloud", cloud.AddComponent<Animator>());
            var infoBoxObject = NewSlots.Off(risk, "DoubleInfo");
            var infoAnimator = infoBoxObject.AddComponent<GarageDoubleInfoBoxAnimator>();
            SlotScene.Set(infoAnimator, "waitForPlayer", Scenes.Child(infoBoxObject, "Wait"));
            SlotScene.Set(infoAnimator, "showWhenLoss", Scenes.Child(infoBoxObject, "Lost"));
            SlotScene.Set(infoAnimator, "showWhenWin", Scenes.Child(infoBoxObject, "Won"));
            // One step object per possible double, MAX_DOUBLES_COUNT in all.
            SlotScene.Set(infoAnimator, "stepRiskValues", NewSlots.Children(infoBoxObject, "Step", RiskStepController.MAX_DOUBLES_COUNT));
            var man = NewSlots.Off(risk, "Man").AddComponent<GarageManAnimator>();
            SlotScene.Set(man, "manAnimator", man.gameObject.AddComponent<Animator>());
            // The man forwards to two child animators: the cloud animator and the double info box
            // animator.
            SlotScene.Set(man, "childAnimators", new CharacterAnimator[] { cloudAnimator, infoAnimator });

            var box = NewSlots.Off(risk, "DoubleBox").AddComponent<GarageDoubleInfoBoxController>();
            box.isDouble = true;
            box.DoubleToText = Scenes.Child(box.gameObject, "DoubleTo");
            box.DoubleToValues = new[] { Scenes.Child(box.DoubleToText, "Value").AddComponent<UILabel>() };
            box.animator = infoAnimator;
            // The five-cards risk controller drives the man in place of its own animator.
            risk.transform.Find("FiveCards").GetComponent<FiveCardsRiskController>().animator = man;
            // All four parts are switched on together, after every link is in place.
            foreach (var part in new MonoBehaviour[] { cloudAnimator, infoAnimator, man, box })
            {
                part.gameObject.SetActive(true);
            }
        }
    }
}
