// The fairy land slot's own parts, as its scene holds them: the info box on the reels, the risk game's
// offer box, and the bonus part (three or more bonus symbols, 9): BonusSelector with the frog's three
// rows of five leaves, then the eyes in the dark (up to ten rounds), and their shared coefficient box.
// Typed words in the bonus: `pick 1`..`pick 5` stop the frog on a leaf of its row, `door 1` / `door 2`
// pick the left or right eyes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Wires the fairy land scripts: the main info box, the risk offer, and the bonus with its
    /// leaves and eyes stages. The two stages share one coefficient box. The typed words "pick" and
    /// "door" drive the bonus by tapping colliders.
    /// </summary>
    public static class FairyLand2Slot
    {
        /// <summary>
        /// The number of leaf rows. It sizes both the row win labels and the leaf colliders table.
        /// </summary>
        private const int Rows = 3;

        [Slot("fairyland2")]
        public static void Build(SlotController controller, Dictionary<string, Action<string>> buttons)
        {
            var infoObject = Parts.Hidden(controller.mainGame, "InfoBox");
            var info = infoObject.AddComponent<FairyLand2.InfoBoxMain>();
            // Each field takes the child of the same name.
            foreach (var part in new[] { "bonusInfo", "playToCredits", "riskText", "winLineInfo" })
            {
                Parts.Set(info, part, Scenes.Child(infoObject, part));
            }
            Parts.Set(info, "lineNumberLabel", Parts.Label(infoObject, "Line"));
            Parts.Set(info, "lineScoreLabel", Parts.Label(infoObject, "Score"));
            // Switched on only after all its fields are filled.
            infoObject.SetActive(true);

            // The offer box lives on the risk game. Its fields are set directly rather than
            // through Parts.Set.
            var offer = Parts.Hidden(controller.riskGame, "Offer").AddComponent<FairyLand2.InfoBoxDouble>();
            offer.DoubleToText = Scenes.Child(offer.gameObject, "Text");
            offer.DoubleToValue = Parts.Label(offer.gameObject, "Value");
            offer.gameObject.SetActive(true);

            var bonus = Parts.Bonus(controller, "supergame");
            var box = bonus.AddComponent<InfoBoxBonus>();
            Parts.Set(box, "winLabel", Parts.Label(bonus, "Win"));
            Parts.Set(box, "winFullLabel", Parts.Label(bonus, "WinFull"));
            var leavesObject = Scenes.Child(bonus, "Leaves");
            var eyesObject = Scenes.Child(bonus, "Eyes");
            // The selector gets both stage roots: the leaves as "bonus" and the eyes as
            // "superbonus".
            var selector = bonus.AddComponent<BonusSelector>();
            Parts.Set(selector, "bonus", leavesObject);
            Parts.Set(selector, "superbonus", eyesObject);

            var leaves = leavesObject.AddComponent<FairyLand2.BonusController>();
            // The leaves controller also holds the eyes root, next to the selector's own
            // reference.
            Parts.Set(leaves, "superbonus", eyesObject);
            var frog = Parts.Add<Animator>(leavesObject, "Frog");
            Parts.Set(leaves, "leafTransform", frog.transform);
            Parts.Set(leaves, "frogAnimator", frog);
            Parts.Set(leaves, "moveRightTrail", Scenes.Child(frog.gameObject, "RightTrail"));
            Parts.Set(leaves, "moveLeftTrail", Scenes.Child(frog.gameObject, "LeftTrail"));
            Parts.Set(leaves, "infoBoxBonus", box);
            // One WinLabel per row, RowWin0..RowWin2, each with its XBet and Coef labels.
            Parts.Set(leaves, "lineWin", Enumerable.Range(0, Rows).Select(i =>
            {
                var label = Scenes.Child(leavesObject, "RowWin" + i).AddComponent<FairyLand2.WinLabel>();
                Parts.Set(label, "xbet", Parts.Label(label.gameObject, "XBet"));
                Parts.Set(label, "coef", Parts.Label(label.gameObject, "Coef"));
                return label;
            }).ToArray());
            // Indexed as [row][leaf]. The pick handler uses it to find which row takes the touch.
            var leafColliders = new Collider[Rows][];
            Parts.Set(leaves, "lines", Enumerable.Range(0, Rows).Select(row =>
            {
                var root = Scenes.Child(leavesObject, "Row" + row);
                // Rows stack one unit apart upward: row 0 at y 1, row 1 at y 2, row 2 at y 3.
                root.transform.localPosition = new Vector3(0, 1f + row, 0);
                var leafs = Enumerable.Range(0, 5).Select(i =>
                {
                    var leaf = Scenes.Child(root, "Leaf" + i);
                    leaf.AddComponent<BoxCollider>();
                    leaf.AddComponent<Animator>();
                    return leaf;
                }).ToArray();
                // GetComponent<Collider> finds the BoxCollider added just above, so each row's
                // colliders match its leafs array index for index.
                leafColliders[row] = leafs.Select(l => l.GetComponent<Collider>()).ToArray();
                // winLabel is assigned directly, while lineRoot and leafs go through Parts.Set.
                var line = new FairyLand2.BonusController.Line { winLabel = Parts.Label(root, "Win") };
                Parts.Set(line, "lineRoot", root);
                Parts.Set(line, "leafs", leafs);
                return line;
            }).ToArray());

            var eyes = eyesObject.AddComponent<FairyLand2.SuperBonusController>();
            var left = Parts.Add<BoxCollider>(eyesObject, "Left");
            var right = Parts.Add<BoxCollider>(eyesObject, "Right");
            Parts.Set(eyes, "leftCollider", left);
            Parts.Set(eyes, "rightCollider", right);
            Parts.Set(eyes, "leftRenderer", left.gameObject.AddComponent<SpriteRenderer>());
            Parts.Set(eyes, "rightRenderer", right.gameObject.AddComponent<SpriteRenderer>());
            foreach (var sprite in new[] { "eyesSprite", "frogSprite", "crocSprite" })
            {
                // Loaded as FairyLand2/eyesSprite, FairyLand2/frogSprite and
                // FairyLand2/crocSprite.
                Parts.Set(eyes, sprite, Parts.Art("FairyLand2/" + sprite));
            }
            foreach (var part in new[] { "rightLight", "rightLightRay", "leftLight", "leftLightRay", "winObject", "findFrog", "win", "lose" })
            {
                // Each field takes the child of its own name.
                Parts.Set(eyes, part, Scenes.Child(eyesObject, part));
            }
            Parts.Set(eyes, "infoBoxBonus", box);
            Parts.Set(eyes, "winLabel", Parts.Label(eyesObject, "WinCoef"));

            // Index i calls Leaf i, the same index as the leaf collider in the row.
            var stops = new Action[] { leaves.Leaf0, leaves.Leaf1, leaves.Leaf2, leaves.Leaf3, leaves.Leaf4 };
            buttons["pick"] = word =>
            {
                // A negative item leaves the word without effect.
                int item = Parts.Item(word, 5);
                // The leaves of the frog's row take the touch.
                var row = leafColliders.FirstOrDefault(r => r[0].enabled) ?? leafColliders[0];
                if (item >= 0)
                {
                    Parts.Tap(row[item], stops[item]);
                }
            };
            buttons["door"] = word =>
            {
                int item = Parts.Item(word, 2);
                if (item >= 0)
                {
                    // Item 0 taps the left collider and calls SelectLeft; item 1 taps the right
                    // one and calls SelectRight.
                    Parts.Tap(item == 0 ? left : right, item == 0 ? (Action)eyes.SelectLeft : eyes.SelectRight);
                }
            };
        }
    }
}
