// The monkey slot's own parts, as its scene holds them: the monkey on the reels (with its helmet
// when the bet reaches the life bet), the risk game's monkey, and the bonus part (three or more bonus
// symbols, 9): MainBonusController with the rope game, whose two tables follow when the ropes say so.
// Typed words in the bonus: `pick 1`..`pick 5` pull a rope, `door 1` / `door 2` pick the left or
// right table.
using System;
using System.Collections.Generic;
using System.Linq;
using UnitySlot;
using UnityEngine;

namespace Host
{
    public static class MonkeySlot
    {
        /// <summary>
        /// Builds the monkey slot's scene parts in a fixed order: the reel monkey, the risk game's
        /// monkey, then the bonus with its rope and table stages. It also registers the typed
        /// `pick` and `door` words, whose handlers close over the bonus game built here.
        /// </summary>
        [Slot("monkey")]
        public static void Build(SlotController controller, Dictionary<string, Action<string>> buttons)
        {
            var monkey = Scenes.Child(controller.mainGame, "Monkey");
            // The Animator goes on before MainAnimator, so the script can find it on the same
            // object.
            monkey.AddComponent<Animator>();
            monkey.AddComponent<Monkey.MainAnimator>();

            var riskMonkey = Parts.Hidden(controller.riskGame, "Monkey");
            riskMonkey.AddComponent<Animator>();
            var riskAnimator = riskMonkey.AddComponent<Monkey.DoubleAnimator>();
            // Loads five sprites, Monkey/risk0 to Monkey/risk4, in that order.
            Parts.Set(riskAnimator, "riskNumbers", Parts.Arts("Monkey/risk", 5));
            Parts.Set(riskAnimator, "riskNumberRenderer", Parts.Add<SpriteRenderer>(riskMonkey, "Number"));
            riskMonkey.SetActive(true);
            // Replaces the five-card risk game's animator with this monkey's, so the risk game
            // drives it.
            controller.riskGame.transform.Find("FiveCards").GetComponent<FiveCardsRiskController>().animator = riskAnimator;

            // The single keyword has no ':' part, so its bonus symbol is 9. Parts.Bonus also makes
            // the hidden Bonus child the controller's bonusGame and adds BonusReport.
            var bonus = Parts.Bonus(controller, "supergame");
            var main = bonus.AddComponent<MainBonusController>();
            var gameObject = Scenes.Child(bonus, "Ropes");
            var game = gameObject.AddComponent<Monkey.MonkeyBonusGame>();
            game.keyName = "supergame";
            Parts.Set(main, "superGames", new BonusGameBase[] { game });

            var ropeStage = Scenes.Child(gameObject, "RopeStage");
            var doorStage = Scenes.Child(gameObject, "DoorStage");
            // The stage order matters: the rope stage is index 0 and the door stage is index 1.
            Parts.Set(game, "bonusStages", new[] { ropeStage, doorStage });
            game.monkeysSafe = Parts.Many<Animator>(ropeStage, "Monkey", 2);
            game.monkeysDoor = Parts.Many<Animator>(doorStage, "Monkey", 2);
            game.stuff = Parts.Add<Animator>(ropeStage, "Stuff");
            // Each score animation waits for the one before it, so the five rope scores count into
            // the win bar one after another.
            game.ropeScores = Parts.WinAnimations(ropeStage, "RopeScore", 5);
            game.ropes = Enumerable.Range(0, 5).Select(i =>
            {
                var ropeObject = Scenes.Child(ropeStage, "Rope" + i);
                // Spreads the ropes 0.8 apart around the centre: i = 0 gives x = -1.6, i = 2 gives
                // 0 and i = 4 gives 1.6.
                ropeObject.transform.localPosition = new Vector3(-1.6f + 0.8f * i, 0, 0);
                ropeObject.AddComponent<Animator>();
                ropeObject.AddComponent<BoxCollider>();
                var rope = ropeObject.AddComponent<Monkey.Rope>();
                // Rope i takes ropeScores[i], so a rope's place and its chained score animation
                // share one index.
                Parts.Set(rope, "scoreAnimation", game.ropeScores[i]);
                Parts.Set(rope, "rope", Scenes.Child(ropeObject, "Line").transform);
                var score = Parts.Label(ropeObject, "Score");
                score.gameObject.AddComponent<TweenPosition>();
                Parts.Set(rope, "score", score.transform);
                return rope;
            }).ToArray();
            game.scoreboardLeft = Table(doorStage, "LeftTable", -1);
            game.scoreboardRight = Table(doorStage, "RightTable", 1);
            game.FindPrize = Scenes.Child(doorStage, "FindPrize");
            // Holds seven colliders: the five ropes first, then the left and right tables.
            Parts.Set(game, "colliders", game.ropes.Select(r => r.GetComponent<Collider>())
                .Concat(new[] { game.scoreboardLeft.GetComponent<Collider>(), game.scoreboardRight.GetComponent<Collider>() }).ToArray());

            // Uses the same index as game.ropes. Typing "pick 3" gives Item = 2, which pulls
            // ropes[2] through PullRope3.
            var pulls = new Action[] { game.PullRope1, game.PullRope2, game.PullRope3, game.PullRope4, game.PullRope5 };
            buttons["pick"] = word =>
            {
                // For "3", Item returns 2. For "0", "6" or non-numeric text it returns -1, and the
                // word does nothing.
                int item = Parts.Item(word, 5);
                if (item >= 0)
                {
                    // Tap calls the pull only while the rope's collider is enabled and its object
                    // is shown; otherwise it just logs.
                    Parts.Tap(game.ropes[item].GetComponent<Collider>(), pulls[item]);
                }
            };
            buttons["door"] = word =>
            {
                // "door 1" becomes item 0, the left table; "door 2" becomes item 1, the right
                // table.
                int item = Parts.Item(word, 2);
                if (item >= 0)
                {
                    var table = item == 0 ? game.scoreboardLeft : game.scoreboardRight;
                    // The (Action) cast gives the conditional of two method groups a type.
                    Parts.Tap(table.GetComponent<Collider>(), item == 0 ? (Action)game.OnPressedLeftScoreboard : game.OnPressedRightScoreboard);
                }
            };
        }

        /// <summary>
        /// Builds one door-stage table at x (-1 for left, 1 for right) with a collider for taps and
        /// a score label. Its win animation has no predecessor, so it is not chained to the rope
        /// scores.
        /// </summary>
        private static Monkey.Table Table(GameObject stage, string name, float x)
        {
            var go = Scenes.Child(stage, name);
            go.transform.localPosition = new Vector3(x, 0, 0);
            go.AddComponent<Animator>();
            go.AddComponent<BoxCollider>();
            var table = go.AddComponent<Monkey.Table>();
            Parts.Set(table, "winAnimation", Parts.WinAnimation(go));
            Parts.Set(table, "score", Parts.Label(go, "Score"));
            Parts.Set(table, "scoreTween", Scenes.Child(go, "ScoreTween").AddComponent<TweenRotation>());
            return table;
        }
    }
}
