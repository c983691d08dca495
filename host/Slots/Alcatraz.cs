// The alcatraz slot's own parts, as its scene holds them: the info box and the shovel (shown while
// the bet reaches the life bet) on the reels, the risk game's offer box, and the bonus part (three or
// more bonus symbols, 9): the rocks and three barriers, then the raft's three rounds.
// Typed words in the bonus: `pick 1`..`pick 5` dig under a rock, `door 1` / `door 2` pick the left
// or right raft part.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Fills the alcatraz slot's part of the slot scene: an info box and shovel under mainGame, an
    /// offer box inside the risk game, and a bonus object that holds a rock stage and a raft stage.
    /// Each component's serialized fields are wired by name through Parts.Set. It then registers
    /// the `pick` and `door` words on the scene's button table. Each word turns its argument into
    /// an item index and hands the matching collider and controller handler to Parts.Tap.
    /// </summary>
    public static class AlcatrazSlot
    {
        [Slot("alcatraz")]
        public static void Build(SlotController controller, Dictionary<string, Action<string>> buttons)
        {
            // The info box is switched on only after all its fields are set, so Awake and
            // OnEnable, which Unity runs on activation, find them filled; the offer box below
            // follows the same order.
            var main = controller.mainGame;
            var infoObject = Parts.Hidden(main, "InfoBox");
            var info = infoObject.AddComponent<Alcatraz.InfoBoxMain>();
            foreach (var part in new[] { "bonusInfo", "playToCredits", "riskText", "winLineInfo" })
            {
                Parts.Set(info, part, Scenes.Child(infoObject, part));
            }
            Parts.Set(info, "lineNumberLabel", Parts.Label(infoObject, "Line"));
            Parts.Set(info, "lineScoreLabel", Parts.Label(infoObject, "Score"));
            infoObject.SetActive(true);
            var shovel = Scenes.Child(main, "Shovel");
            shovel.AddComponent<SpriteRenderer>();
            shovel.AddComponent<Shovel>();

            var offer = Parts.Hidden(controller.riskGame, "Offer").AddComponent<Alcatraz.InfoBoxDouble>();
            offer.DoubleToText = Scenes.Child(offer.gameObject, "Text");
            offer.DoubleToValue = Parts.Label(offer.gameObject, "Value");
            offer.gameObject.SetActive(true);

            var bonus = Parts.Bonus(controller, "supergame");
            var game = bonus.AddComponent<Alcatraz.BonusController>();
            Parts.Set(game, "winLabel", Parts.Label(bonus, "Win"));
            Parts.Set(game, "winFullLabel", Parts.Label(bonus, "WinFull"));

            var rocksStage = Scenes.Child(bonus, "Rocks");
            Parts.Set(game, "bonusContainer", rocksStage);
            Parts.Set(game, "shovel", Scenes.Child(rocksStage, "Shovel"));
            Parts.Set(game, "ghost", Parts.Add<Animator>(rocksStage, "Ghost"));
            Parts.Set(game, "blockage", Parts.Add<Animator>(rocksStage, "Blockage"));
            var barrier = Scenes.Child(rocksStage, "Barrier");
            Parts.Set(game, "barrier", barrier);
            // Fields barrierLevel1 to barrierLevel3 take the children Level1 to Level3 of Barrier.
            for (int level = 1; level <= 3; level++)
            {
                Parts.Set(game, "barrierLevel" + level, Scenes.Child(barrier, "Level" + level));
            }
            // One Prisoner child serves both the transform field and the animator field.
            var prisoner = Parts.Add<Animator>(rocksStage, "Prisoner");
            Parts.Set(game, "prisonerTransform", prisoner.transform);
            Parts.Set(game, "prisonerAnimator", prisoner);
            var rocks = Parts.Add<Animator>(rocksStage, "Rocks");
            Parts.Set(game, "rocks", rocks);
            // Five Rock colliders, widened to Collider; this same list backs the `pick` word, so
            // an index means the same rock to the controller and to the word.
            var rockColliders = Parts.Many<BoxCollider>(rocks.gameObject, "Rock", 5).Cast<Collider>().ToList();
            Parts.Set(game, "rocksColliders", rockColliders);
            Parts.Set(game, "bonusInfo", Parts.Label(rocksStage, "Info"));

            var raftStage = Scenes.Child(bonus, "Raft");
            Parts.Set(game, "superBonusContainer", raftStage);
            Parts.Set(game, "superBonusInfo", Parts.Label(raftStage, "Info"));
            Parts.Set(game, "raft", Parts.Arts("Alcatraz/raft", 4).ToList());
            Parts.Set(game, "raftRenderer", Parts.Add<SpriteRenderer>(raftStage, "Raft"));
            // Three raft details, each with Left and Right children; the first takes an empty
            // prefix and the others their own name, so i = 2 gives the prefix "Detail2".
            Parts.Set(game, "details", Enumerable.Range(0, 3).Select(i =>
            {
                var detail = Parts.Add<Animator>(raftStage, "Detail" + i);
                return new Alcatraz.BonusController.RaftDetail
                {
                    RootAnimator = detail,
                    LeftObject = Scenes.Child(detail.gameObject, "Left"),
                    RightObject = Scenes.Child(detail.gameObject, "Right"),
                    prefix = i == 0 ? string.Empty : "Detail" + i,
                };
            }).ToList());
            Parts.Set(game, "boom", Parts.Add<Animator>(raftStage, "Boom"));
            var left = Parts.Add<BoxCollider>(raftStage, "LeftChoice");
            var right = Parts.Add<BoxCollider>(raftStage, "RightChoice");
            Parts.Set(game, "leftCollider", left);
            Parts.Set(game, "rightCollider", right);

            // Rock1 to Rock5 follow the order of rockColliders, so one index picks both the
            // collider and its dig handler; a negative item means the word named no rock, and
            // nothing is tapped.
            var digs = new Action[] { game.Rock1, game.Rock2, game.Rock3, game.Rock4, game.Rock5 };
            buttons["pick"] = word =>
            {
                int item = Parts.Item(word, 5);
                if (item >= 0)
                {
                    Parts.Tap(rockColliders[item], digs[item]);
                }
            };
            buttons["door"] = word =>
            {
                int item = Parts.Item(word, 2);
                if (item >= 0)
                {
                    // Method groups have no type of their own, so one branch is cast to Action for
                    // the conditional; item 0 pairs the left collider with the left choice, and
                    // any other valid item pairs the right collider with the right choice.
                    Parts.Tap(item == 0 ? left : right, item == 0 ? (Action)game.SuperBonusChoiceLeft : game.SuperBonusChoiceRight);
                }
            };
        }
    }
}
