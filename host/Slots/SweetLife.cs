// The sweet life slot's own parts, as its scene holds them: the bear and the info box on the reels,
// the risk game's offer box and bear, and the bonus part (three or more bonus symbols, 9): the beehives, then
// the two doors when the beehives say so.
// Typed words in the bonus: `pick 1`..`pick 5` send the bear to a beehive, `door 1` / `door 2` pick
// the left or right door.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
    public static class SweetLifeSlot
    {
        /// <summary>
        /// Build wires the reels' bear and info box, then the red/black risk game, then the bonus.
        /// The words registered here capture the risk controller, the bonus controllers and the two
        /// bonus roots.
        /// </summary>
        [Slot("sweetlife")]
        public static void Build(SlotController controller, Dictionary<string, Action<string>> buttons)
        {
            var main = controller.mainGame;
            var bear = Scenes.Child(main, "Bear");
            bear.AddComponent<Animator>();
            bear.AddComponent<SweetLife.MainBearAnimator>();
            // The info box gets all its fields while hidden and is made active only at the end of
            // this block.
            var infoObject = Parts.Hidden(main, "InfoBox");
            var info = infoObject.AddComponent<SweetLife.InfoBoxMain>();
            Parts.Set(info, "infoSprite", Parts.Add<SpriteRenderer>(infoObject, "Info"));
            Parts.Set(info, "wildSprite", Parts.Art("SweetLife/wild"));
            Parts.Set(info, "bonusSprite", Parts.Art("SweetLife/bonus"));
            Parts.Set(info, "playToCredits", Scenes.Child(infoObject, "PlayToCredits"));
            Parts.Set(info, "riskText", Scenes.Child(infoObject, "RiskText"));
            var winLine = Scenes.Child(infoObject, "WinLine");
            Parts.Set(info, "winLineInfo", winLine);
            Parts.Set(info, "lineNumberLabel", Parts.Add<SpriteRenderer>(winLine, "Line"));
            // The line number is drawn as a sprite chosen from twenty-two, not as a label; the
            // score uses a label.
            Parts.Set(info, "lineNumberFont", Parts.Arts("SweetLife/line", 22));
            Parts.Set(info, "lineScoreLabel", Parts.Label(winLine, "Score"));
            infoObject.SetActive(true);

            var offer = Scenes.Child(controller.riskGame, "Offer").AddComponent<SweetLife.InfoBoxDouble>();
            offer.infoRoot = Scenes.Child(offer.gameObject, "Box");
            offer.DoubleToValue = Parts.Label(offer.infoRoot, "Value");
            // The risk game's bear: it touches the left hive for red and the right one for black.
            var risk = controller.riskGame.transform.Find("RedBlack").GetComponent<RedBlackRiskController>();
            var scene = Scenes.Child(risk.gameObject, "BearAndHives");
            var animator = scene.AddComponent<SweetLife.RedBlackAnimator>();
            Parts.Set(animator, "arrows", Scenes.Child(scene, "Arrows"));
            var tree = Parts.Add<SweetLife.DoubleTreeAnimator>(scene, "Tree");
            Parts.Set(tree, "treePartRenderers", Parts.Many<SpriteRenderer>(tree.gameObject, "Part", 3));
            Parts.Set(tree, "treePartSprites", Parts.Arts("SweetLife/tree", 3));
            Parts.Set(animator, "tree", tree);
            Parts.Set(animator, "bear", Parts.Add<Animator>(scene, "Bear"));
            Parts.Set(animator, "leftBeehave", Parts.Add<Animator>(scene, "LeftHive"));
            Parts.Set(animator, "rightBeehave", Parts.Add<Animator>(scene, "RightHive"));
            Parts.Set(animator, "Leaves", Parts.Add<Animator>(scene, "Leaves"));
            Parts.Set(animator, "infoBoxDouble", offer);
            Parts.Set(risk, "animator", animator);
            // For both red and black, the choice is made on the risk controller first and the
            // animator is told afterwards.
            buttons["red"] = word => HallScene.Click(risk.gameObject, () => { risk.RedChoice(); animator.OnMadeChoice(); });
            buttons["black"] = word => HallScene.Click(risk.gameObject, () => { risk.BlackChoice(); animator.OnMadeChoice(); });

            var bonus = Parts.Bonus(controller, "supergame");
            var safeRoot = Scenes.Child(bonus, "Safe");
            // SafeController and DoorController are each given both roots, the safe's and the
            // hidden door's.
            var doorRoot = Parts.Hidden(bonus, "Door");
            var safe = safeRoot.AddComponent<SweetLife.SafeController>();
            Parts.Set(safe, "bearPeeps", Parts.Add<Animator>(safeRoot, "BearPeeps"));
            Parts.Set(safe, "bearCrawls", Parts.Add<Animator>(safeRoot, "BearCrawls"));
            Parts.Set(safe, "DoorRoot", doorRoot);
            Parts.Set(safe, "SafeRoot", safeRoot);
            Parts.Set(safe, "shadow", Parts.Add<SpriteRenderer>(safeRoot, "Shadow"));
            Parts.Set(safe, "shadowSprites", Parts.Arts("SweetLife/shadow", 5));
            var hives = Parts.Many<Animator>(safeRoot, "Hive", 5);
            BonusWinAnimation prev = null;
            // This Select adds components as it runs, so the ToArray at its end runs it exactly
            // once. If it were enumerated lazily, every pass would add them again.
            var beehives = hives.Select((hive, i) =>
            {
                hive.gameObject.AddComponent<BoxCollider>();
                var beehive = hive.gameObject.AddComponent<SweetLife.SafeBeehive>();
                // Beehive indexes count from zero, in the same order as hives and as the pick
                // word's item.
                Parts.Set(beehive, "index", i);
                Parts.Set(beehive, "score", Parts.Label(hive.gameObject, "Score"));
                // Each score animation is made with the previous hive's one (null for the first)
                // and kept as that beehive's scoreAnimation.
                prev = Parts.WinAnimation(hive.gameObject, prev);
                Parts.Set(beehive, "scoreAnimation", prev);
                return beehive;
            }).ToArray();
            Parts.Set(safe, "hives", hives);

            var door = doorRoot.AddComponent<SweetLife.DoorController>();
            Parts.Set(door, "doorRoot", doorRoot);
            Parts.Set(door, "safeRoot", safeRoot);
            Parts.Set(door, "bear", Parts.Add<Animator>(doorRoot, "Bear"));
            var warp = Parts.Add<Animator>(doorRoot, "Warp");
            Parts.Set(door, "warpRoot", warp.transform);
            Parts.Set(door, "warp", warp);
            Parts.Set(door, "arrows", Scenes.Child(doorRoot, "Arrows"));
            Parts.Set(door, "leftScore", Parts.Label(doorRoot, "LeftScore"));
            Parts.Set(door, "rightScore", Parts.Label(doorRoot, "RightScore"));
            Parts.Set(door, "winScore", Parts.WinAnimation(Scenes.Child(doorRoot, "WinScore")));

            buttons["pick"] = word =>
            {
                // A pick counts only while the safe root is visible and the item falls within the
                // five beehives; otherwise it is ignored without a message.
                int item = Parts.Item(word, beehives.Length);
                if (item >= 0 && safeRoot.activeInHierarchy)
                {
                    Parts.Tap(beehives[item].GetComponent<Collider>(), () => safe.OnTouch(beehives[item]));
                }
            };
            buttons["door"] = word =>
            {
                // Item 0 is the left door and item 1 the right one; the word is ignored unless the
                // door root is visible.
                int item = Parts.Item(word, 2);
                if (item >= 0 && doorRoot.activeInHierarchy)
                {
                    if (item == 0)
                    {
                        door.LeftTouch();
                    }
                    else
                    {
                        door.RightTouch();
                    }
                }
            };
        }
    }
}
