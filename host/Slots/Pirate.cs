// The pirate slot's own parts, as its scene holds them: the pirate and the info box on the reels, the
// risk game's offer box, step counter and shaker, and the bonus part whose BonusChanger shows the
// barrels (three or more barrels, symbol 9) or the chests (three or more chests, symbol 10).
// Typed words in the bonus: `pick 1` / `pick 2` throw the left or right dice, `pick 1`..`pick 5` open
// a chest.
using System;
using System.Collections.Generic;
using System.Linq;
using UnitySlot;
using UnityEngine;

namespace Host
{
    public static class PirateSlot
    {
        /// <summary>
        /// Build runs in three stages: the reels' parts, then the risk game, then the bonus. The
        /// pick handler at its end captures the bonus controllers and the dice and chest objects
        /// made in the last stage, so it must stay after them.
        /// </summary>
        [Slot("pirate")]
        public static void Build(SlotController controller, Dictionary<string, Action<string>> buttons)
        {
            var main = controller.mainGame;
            var pirate = Scenes.Child(main, "Pirate");
            pirate.AddComponent<Animator>();
            pirate.AddComponent<Pirate.MainController>();
            // InfoBox sets every field of the info box before it makes the object active at its
            // end.
            InfoBox(Parts.Hidden(main, "InfoBox"));

            // The offer box shows its value through a SpriteNumber with two digit renderers and
            // eleven number sprites, stored in the offer's sn field.
            var offer = Scenes.Child(controller.riskGame, "Offer").AddComponent<Pirate.InfoBoxDouble>();
            var number = Parts.Add<SpriteNumber>(offer.gameObject, "Number");
            Parts.Set(number, "numbers", Parts.Many<SpriteRenderer>(number.gameObject, "Digit", 2));
            Parts.Set(number, "numTemplates", Parts.Arts("Pirate/num", 11));
            Parts.Set(offer, "sn", number);
            Parts.Set(offer, "infoBox", Scenes.Child(offer.gameObject, "Box"));
            var counter = Scenes.Child(controller.riskGame, "StepCounter").AddComponent<Pirate.RiskStepCounter>();
            Parts.Set(counter, "numSprites", Parts.Arts("Pirate/step", 5));
            Parts.Set(counter, "counterRenderer", counter.gameObject.AddComponent<SpriteRenderer>());
            Scenes.Child(controller.riskGame, "Shaker").AddComponent<Pirate.Shaker>();

            // The text before each colon is a bonus name; the same two names are written into
            // bonusName below, so each BonusRoot is matched to its bonus by that string.
            var bonus = Parts.Bonus(controller, "superbarrel:9", "superchest:10");
            var changer = bonus.AddComponent<Pirate.BonusChanger>();
            var barrels = Barrels(Parts.Hidden(bonus, "Barrels"), changer);
            var chests = Chests(Parts.Hidden(bonus, "Chests"), changer);
            // BonusRoot is a non-public type nested in BonusChanger, so it is reached by
            // reflection. Array.CreateInstance makes an array whose element type is BonusRoot
            // itself, not object, to fill the bonuses field.
            var roots = typeof(Pirate.BonusChanger).GetNestedType("BonusRoot", System.Reflection.BindingFlags.NonPublic);
            var list = Array.CreateInstance(roots, 2);
            var names = new[] { "superbarrel", "superchest" };
            var objects = new[] { barrels.gameObject, chests.gameObject };
            // names and objects are paired by index: entry 0 is superbarrel with the barrels
            // object, and entry 1 is superchest with the chests object. Both arrays must keep the
            // same order.
            for (int i = 0; i < 2; i++)
            {
                var root = Activator.CreateInstance(roots);
                // GetField with only a name finds public instance fields, so bonusRoot and
                // bonusName must stay public on BonusRoot.
                roots.GetField("bonusRoot").SetValue(root, objects[i]);
                roots.GetField("bonusName").SetValue(root, names[i]);
                list.SetValue(root, i);
            }
            Parts.Set(changer, "bonuses", list);

            // The dice and chests are looked up by the names Barrels and Chests gave them; index 0
            // is the left dice and index 1 the right one.
            var dice = new[] { "LeftDice", "RightDice" }.Select(n => barrels.transform.Find(n).GetComponent<Animator>()).ToArray();
            var chestAnimators = Enumerable.Range(0, 5).Select(i => chests.transform.Find("Chest" + i).gameObject).ToArray();
            buttons["pick"] = word =>
            {
                // The allowed count follows the visible bonus: 2 while the barrels are shown,
                // otherwise 5. A negative item is treated as a bad word and only logs the usage.
                // During the barrels, item 1 taps the right dice.
                int item = Parts.Item(word, barrels.gameObject.activeInHierarchy ? 2 : 5);
                if (item < 0)
                {
                    Debug.Log("[Host] pick 1..2 (dice) or 1..5 (chests)");
                }
                else if (barrels.gameObject.activeInHierarchy)
                {
                    // Tap acts on the BoxCollider that Barrels added to each dice, and the request
                    // goes through the barrels controller with that dice's animator.
                    Parts.Tap(dice[item].GetComponent<Collider>(), () => barrels.SendRequest(dice[item]));
                }
                else
                {
                    // The chest's collider comes from Chests; the chest controller opens it
                    // through the Animator on the same object.
                    Parts.Tap(chestAnimators[item].GetComponent<Collider>(), () => chests.Open(chestAnimators[item].GetComponent<Animator>()));
                }
            };
        }

        private static void InfoBox(GameObject go)
        {
            var info = go.AddComponent<Pirate.InfoBoxMain>();
            foreach (var part in new[] { "infoCommon", "infoWin", "infoRisk", "infoBet" })
            {
                Parts.Set(info, part, Scenes.Child(go, part));
            }
            // infoCommon is the child made in the loop above; its renderer is where the sprites
            // set next are shown.
            Parts.Set(info, "infoCommonRenderer", go.transform.Find("infoCommon").gameObject.AddComponent<SpriteRenderer>());
            foreach (var sprite in new[] { "wildCardInfoSprite", "barrelIconInfoSprite", "chestIconInfoSprite", "barrelBonusInfoSprite", "chestBonusInfoSprite" })
            {
                Parts.Set(info, sprite, Parts.Art("Pirate/" + sprite));
            }
            var win = go.transform.Find("infoWin").gameObject;
            Parts.Set(info, "winLineTable", win.AddComponent<UITable>());
            // The win line is drawn in a UITable with five icon places, filled from the slot's
            // symbol sprites, plus labels for the line's number and score.
            Parts.Set(info, "iconPlaces", Parts.Many<UI2DSprite>(win, "Icon", 5));
            Parts.Set(info, "icons", Parts.Symbols());
            Parts.Set(info, "lineNumberLabel", Parts.Label(win, "Line"));
            Parts.Set(info, "lineScoreLabel", Parts.Label(win, "Score"));
            go.SetActive(true);
        }

        private static Pirate.BarrelsBonusController Barrels(GameObject go, Pirate.BonusChanger changer)
        {
            var game = go.AddComponent<Pirate.BarrelsBonusController>();
            Parts.Set(game, "bonusChanger", changer);
            foreach (var part in new[] { "selector", "gems", "cannon" })
            {
                Parts.Set(game, part, Parts.Add<Animator>(go, part));
            }
            // The ring of barrels; the cover that breaks over the hit barrel lies beside it.
            var ring = Scenes.Child(go, "Ring");
            // The twelve barrels are made before the Barrels component, so they already lie under
            // the ring when it is added.
            Parts.Many<Animator>(ring, "Barrel", 12);
            var barrels = ring.AddComponent<Pirate.Barrels>();
            Parts.Set(barrels, "cover", Parts.Add<Animator>(go, "Cover"));
            Parts.Set(game, "barrels", barrels);
            foreach (var side in new[] { "LeftDice", "RightDice" })
            {
                // Each dice gets a BoxCollider, so the pick word can tap it, and a DiceSelector.
                // The side name chooses the leftDice or rightDice field.
                var dice = Parts.Add<Animator>(go, side);
                dice.gameObject.AddComponent<BoxCollider>();
                dice.gameObject.AddComponent<Pirate.DiceSelector>();
                Parts.Set(game, side == "LeftDice" ? "leftDice" : "rightDice", dice);
            }
            Parts.Set(game, "gemsNumberSprites", Parts.Arts("Pirate/gems", 16));
            Parts.Set(game, "gemsNumberRenderers", Parts.Many<SpriteRenderer>(go, "GemCount", 4));
            Parts.Set(game, "winAnimations", Parts.WinAnimations(go, "GemWin", 4));
            return game;
        }

        private static Pirate.ChestBonusController Chests(GameObject go, Pirate.BonusChanger changer)
        {
            var game = go.AddComponent<Pirate.ChestBonusController>();
            Parts.Set(game, "bonusChanger", changer);
            Parts.Set(game, "icons", Parts.Symbols());
            var reel = Scenes.Child(go, "FakeReel");
            Parts.Many<SpriteRenderer>(reel, "Cell", 15);
            Parts.Set(game, "fakeReelParent", reel);
            var chests = Parts.Many<Animator>(go, "Chest", 5);
            // Each chest's win animation is made with the previous chest's one (null for the
            // first), so they are built in chest order.
            BonusWinAnimation prev = null;
            foreach (var chest in chests)
            {
                chest.gameObject.AddComponent<BoxCollider>();
                Parts.Label(chest.gameObject, "Points");
                prev = Parts.WinAnimation(chest.gameObject, prev);
            }
            Parts.Set(game, "chests", chests);
            Parts.Set(game, "chestScoreAnimations", new BonusWinAnimation[5]);
            Parts.Set(game, "pirate", Parts.Add<Animator>(go, "Pirate"));
            return game;
        }
    }
}
