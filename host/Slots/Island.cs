// The island slot's own parts, as its scene holds them: its red/black risk game, the bonus part (three or more bonus symbols,
// 9) with BonusGameSwitcher, SafeGame and DoorGame: the fishing game of five levels (five lines with
// their fish, the man, the level list and the island), then the two lanes of the super bonus.
// The characters and fish play sprite sequences; their frames are the missing art.
// Typed words in the bonus: `pick 1`..`pick 5` cast on a line, `door 1` / `door 2` pick a lane.
using System;
using System.Collections.Generic;
using System.Linq;
using UnitySlot;
using UnityEngine;

namespace Host
{
    public static class IslandSlot
    {
        /// <summary>
        /// Build is tagged with the slot key "island". It builds the switcher's two games in order,
        /// the fishing game ("Safe") and then the lanes ("Door"). After that come the red/black
        /// game and the typed words.
        /// </summary>
        [Slot("island")]
        public static void Build(SlotController controller, Dictionary<string, Action<string>> buttons)
        {
            var bonus = Parts.Bonus(controller, "supergame");
            bonus.AddComponent<SafeGame>();
            bonus.AddComponent<DoorGame>();
            var switcher = bonus.AddComponent<Island.BonusGameSwitcher>();
            switcher.SafeGame = Scenes.Child(bonus, "Safe");
            // "Safe" is a plain child, while "Door" is made with Parts.Hidden, so the two games
            // start out in different states.
            switcher.DoorGame = Parts.Hidden(bonus, "Door");

            var safe = switcher.SafeGame;
            safe.AddComponent<Island.BonusGame>();
            safe.AddComponent<Island.BGSounds>();
            var linesObject = Scenes.Child(safe, "Lines");
            // The five lines Line0..Line4 sit at x = -2 + i, which gives -2, -1, 0, 1, 2 around
            // the Lines object. Each line has its own BoxCollider, and its ID equals its array
            // index.
            var lines = Enumerable.Range(0, 5).Select(i =>
            {
                var lineObject = Scenes.Child(linesObject, "Line" + i);
                lineObject.transform.localPosition = new Vector3(-2f + i, 0, 0);
                lineObject.AddComponent<BoxCollider>();
                var line = lineObject.AddComponent<Island.BonusGameLine>();
                line.ID = i;
                line.ManPosition = Scenes.Child(lineObject, "ManPosition").transform;
                line.Arrow = Scenes.Child(lineObject, "Arrow");
                // Every line gets the same DeltaPosition of 0.5 up.
                line.DeltaPosition = new Vector3(0, 0.5f, 0);
                line.BonusGameFishAnimator = Fish(Scenes.Child(lineObject, "Fish"));
                return line;
            }).ToArray();
            // BonusGameLines is added only after all five lines exist under it.
            linesObject.AddComponent<Island.BonusGameLines>();
            var man = Scenes.Child(safe, "Man");
            // The man's body plays four eight-frame sequences through its sprite animator. The
            // man's script reaches the body only through BonusGameManBodyAnimator.
            var body = Animated(Scenes.Child(man, "Body"));
            var bodyAnimator = body.AddComponent<BonusGameManBodyAnimator>();
            bodyAnimator.MoveAnimation = Sequence("Island/man_move");
            bodyAnimator.WinAnimation = Sequence("Island/man_win");
            bodyAnimator.FailAnimation = Sequence("Island/man_fail");
            bodyAnimator.FailLoopAnimation = Sequence("Island/man_fail_loop");
            var manScript = man.AddComponent<Island.BonusGameMan>();
            manScript.BonusGameManBodyAnimator = bodyAnimator;
            // The finish pose is 2 units up at half size in x and y. The z scale stays at 1.
            manScript.CompletePosition = new Vector3(0, 2f, 0);
            manScript.CompleteScale = new Vector3(0.5f, 0.5f, 1f);
            var levels = Scenes.Child(safe, "Levels").AddComponent<Island.BonusGameLevelList>();
            // There are five level labels, and the island sprite gets six level sprites through
            // Parts.Arts.
            levels.Levels = Parts.Many<UILabel>(levels.gameObject, "Level", 5);
            var island = Scenes.Child(safe, "Island");
            island.AddComponent<SpriteRenderer>();
            island.AddComponent<Island.BonusGameIsland>().Levels = Parts.Arts("Island/island", 6);

            var door = switcher.DoorGame;
            door.AddComponent<Island.SuperBonusGame>();
            door.AddComponent<Island.SBGSounds>();
            // The two lanes Lane0 and Lane1 have IDs 0 and 1. Each has its own collider, score
            // label and animated man.
            var lanes = Enumerable.Range(0, 2).Select(i =>
            {
                var laneObject = Scenes.Child(door, "Lane" + i);
                laneObject.AddComponent<BoxCollider>();
                var lane = laneObject.AddComponent<Island.SBGLine>();
                lane.ID = i;
                lane.Score = Parts.Label(laneObject, "Score");
                var manObject = Animated(Scenes.Child(laneObject, "Man"));
                var manAnimator = manObject.AddComponent<Island.SBGManAnimator>();
                manAnimator.FailPart01Animation = Sequence("Island/sbg_fail1");
                manAnimator.FailPart02Animation = Sequence("Island/sbg_fail2");
                // The man plays four fail parts and two win parts, each an eight-frame sequence.
                // Meat and both shadows are children of the man's own object.
                manAnimator.FailPart03Animation = Sequence("Island/sbg_fail3");
                manAnimator.FailPart04Animation = Sequence("Island/sbg_fail4");
                manAnimator.WinPart01Animation = Sequence("Island/sbg_win1");
                manAnimator.WinPart02Animation = Sequence("Island/sbg_win2");
                manAnimator.Meat = Scenes.Child(manObject, "Meat");
                manAnimator.BigShadow = Scenes.Child(manObject, "BigShadow");
                manAnimator.SmallShadow = Scenes.Child(manObject, "SmallShadow");
                lane.ManAnimator = manAnimator;
                return lane;
            }).ToArray();

            // The red/black game (RiskScene's DoubleGame): the flickering pick, the hand that shows the
            // colour, the last four colours; `red` / `black` tap the pick.
            var game = controller.riskGame.transform.Find("RedBlack").gameObject;
            game.AddComponent<Island.DGSounds>();
            // The pick shows a single Red or Black sprite, while the hand plays an eight-frame
            // sequence for each colour.
            var select = Animated(Scenes.Child(game, "Select")).AddComponent<Island.DGRiskSelectAnimator>();
            select.Red = Parts.Art("Island/risk_red");
            select.Black = Parts.Art("Island/risk_black");
            var hand = Animated(Scenes.Child(game, "Hand")).AddComponent<Island.DGHandAnimator>();
            hand.ShowRed = Sequence("Island/hand_red");
            hand.ShowBlack = Sequence("Island/hand_black");
            var history = Scenes.Child(game, "History").AddComponent<Island.DGHistory>();
            // The four history items Item0..Item3 sit under History, which is given a step of 0.5
            // in x.
            history.DeltaPosition = new Vector3(0.5f, 0, 0);
            history.List = Enumerable.Range(0, 4).Select(i =>
            {
                var item = Scenes.Child(history.gameObject, "Item" + i).AddComponent<Island.DGHistoryitem>();
                item.Red = Scenes.Child(item.gameObject, "Red");
                item.Black = Scenes.Child(item.gameObject, "Black");
                return item;
            }).ToList();
            // The typed word is not read here. Each word only routes a click on the game object to
            // the pick's handler through HallScene.Click.
            buttons["red"] = word => HallScene.Click(game, select.OnRedClick);
            buttons["black"] = word => HallScene.Click(game, select.OnBlackClick);

            // A touch on a line or lane is sent to it as NGUI sends OnClick.
            buttons["pick"] = word =>
            {
                // Parts.Item turns the word into an index below lines.Length. A negative result
                // drops the word, and no line is touched.
                int item = Parts.Item(word, lines.Length);
                if (item >= 0)
                {
                    // The tap goes to the chosen line's collider, and the callback sends that line
                    // OnClick.
                    Parts.Tap(lines[item].GetComponent<Collider>(), () => lines[item].SendMessage("OnClick"));
                }
            };
            buttons["door"] = word =>
            {
                // The same steps apply to lanes, with two choices instead of five.
                int item = Parts.Item(word, lanes.Length);
                if (item >= 0)
                {
                    Parts.Tap(lanes[item].GetComponent<Collider>(), () => lanes[item].SendMessage("OnClick"));
                }
            };
        }

        // An object that plays sprite sequences.
        private static GameObject Animated(GameObject go)
        {
            // Both components go on the object itself. Returning the same object lets the callers
            // chain their own AddComponent.
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<SpriteAnimator>();
            return go;
        }

        private static AnimationSequence Sequence(string name)
        {
            // Each sequence takes eight sprites from Parts.Arts under the given name.
            return new AnimationSequence { Sprites = Parts.Arts(name, 8).ToList() };
        }

        // The fish shows, idles until the line is cast, then wins, fails or hides.
        private static BonusGameFishAnimator Fish(GameObject go)
        {
            var fish = Animated(go).AddComponent<BonusGameFishAnimator>();
            // Every fish sequence carries its own ID, the ID to go on to, the ID to hide with, and
            // six sprites.
            Func<int, int, int, string, FishAnimationSequence> sequence = (id, next, hide, name) =>
                new FishAnimationSequence { ID = id, NextID = next, NextHideID = hide, Sprites = Parts.Arts(name, 6).ToList() };
            // The IDs chain as follows: show (1) goes to idle (2) and hides through 3. Idle (2)
            // goes back to 2, so it repeats until hidden through 3. Hide (3), win (4) and fail (5)
            // have 0 for both.
            fish.ShowAnimation.Add(sequence(1, 2, 3, "Island/fish_show"));
            fish.IdleAnimation.Add(sequence(2, 2, 3, "Island/fish_idle"));
            fish.HideAnimation.Add(sequence(3, 0, 0, "Island/fish_hide"));
            fish.WinAnimation = sequence(4, 0, 0, "Island/fish_win");
            fish.FailAnimation = sequence(5, 0, 0, "Island/fish_fail");
            return fish;
        }
    }
}
