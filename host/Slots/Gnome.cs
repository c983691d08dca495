// The gnome slot's own parts, as its scene holds them: the info box, the mouse (with its umbrella
// while the bet reaches the life bet), the gear and the sounds on the reels, the risk game's gnome, step and
// info box, and the bonus part (three or more bonus symbols, 9), tagged BonusGameContainer: the mine's
// five levers and wagons with the gnome, then the three chests. Their animators' clips call the
// scripts back as the clips' events would (ClipEvents).
// Typed words in the bonus: `pick 1`..`pick 5` pull a lever, `door 1`..`door 3` open a chest.
using System;
using System.Collections.Generic;
using System.Linq;
using UnitySlot;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Wires the gnome scripts on the main game, the risk game and the bonus container. The wagon
    /// game's levers and the chest game's chests are kept in arrays that the "pick" and "door"
    /// words tap.
    /// </summary>
    public static class GnomeSlot
    {
        /// <summary>
        /// Sizes the levers and wagons and caps the item number for "pick".
        /// </summary>
        private const int Wagons = 5;
        /// <summary>
        /// Sizes the chests and caps the item number for "door".
        /// </summary>
        private const int Chests = 3;

        [Slot("gnome")]
        public static void Build(SlotController controller, Dictionary<string, Action<string>> buttons)
        {
            var main = controller.mainGame;
            var infoObject = Parts.Hidden(main, "InfoBox");
            var info = infoObject.AddComponent<GnomeInfoBoxMain>();
            info.infoGame = Scenes.Child(infoObject, "Game");
            info.infoWin = Scenes.Child(infoObject, "Win");
            info.infoRisk = Scenes.Child(infoObject, "Risk");
            info.infoBet = Scenes.Child(infoObject, "Bet");
            info.infoSuper = Scenes.Child(infoObject, "Super");
            info.lineNumberLabel = Parts.Label(info.infoWin, "Line");
            info.lineScoreLabel = Parts.Label(info.infoWin, "Score");
            info.icons = Parts.Many<UI2DSprite>(info.infoWin, "Icon", 5);
            info.winLineTable = info.infoWin.AddComponent<UITable>();
            infoObject.SetActive(true);
            foreach (var part in new[] { "Mouse", "Gear" })
            {
                // Mouse and Gear each get an Animator before their animator script, then are
                // switched on.
                var go = Parts.Hidden(main, part);
                go.AddComponent<Animator>();
                if (part == "Mouse")
                {
                    go.AddComponent<GnomeMouseAnimator>();
                }
                else
                {
                    go.AddComponent<GearAnimator>();
                }
                go.SetActive(true);
            }
            main.AddComponent<GnomeSoundsMain>();

            var riskGnome = Scenes.Child(controller.riskGame, "Gnome");
            riskGnome.AddComponent<Animator>();
            // The risk game's gnome drives the five-cards controller through a GnomeAnimator.
            controller.riskGame.transform.Find("FiveCards").GetComponent<FiveCardsRiskController>().animator = riskGnome.AddComponent<GnomeAnimator>();
            var riskInfo = Parts.Hidden(controller.riskGame, "InfoBox").AddComponent<GnomeInfoBoxDouble>();
            riskInfo.infoWin = Scenes.Child(riskInfo.gameObject, "Win");
            riskInfo.infoLose = Scenes.Child(riskInfo.gameObject, "Lose");
            riskInfo.infoBet = Scenes.Child(riskInfo.gameObject, "Bet");
            riskInfo.infoForward = Scenes.Child(riskInfo.gameObject, "Forward");
            riskInfo.labelValue = Parts.Label(riskInfo.gameObject, "Value");
            riskInfo.winLineTable = riskInfo.gameObject.AddComponent<UITable>();
            riskInfo.gameObject.SetActive(true);
            controller.riskGame.AddComponent<GnomeSoundsDouble>();
            // The risk step shows as the gnome's step sprite, in place of the step counter.
            UnityEngine.Object.DestroyImmediate(controller.riskGame.transform.Find("Step").gameObject);
            // The new Step child has a UI2DSprite and the gnome's step script.
            var step = Parts.Add<UI2DSprite>(controller.riskGame, "Step").gameObject.AddComponent<GnomeInfoDoubleStep>();
            // Two sprites more than MAX_DOUBLES_COUNT.
            step.sprites = Parts.Arts("Gnome/step", RiskStepController.MAX_DOUBLES_COUNT + 2);
            // The five-cards controller reports its step to this sprite step rather than the
            // destroyed one.
            controller.riskGame.transform.Find("FiveCards").GetComponent<FiveCardsRiskController>().stepController = step;

            var bonus = Parts.Bonus(controller, "supergame");
            bonus.tag = "BonusGameContainer";
            bonus.AddComponent<GnomeSoundsSuper>();

            var wagonGame = Scenes.Child(bonus, "WagonGame").AddComponent<GnomeBonusGameController>();
            wagonGame.gameContainer = Scenes.Child(wagonGame.gameObject, "Mine");
            // Each lever is found as a nested pair named Lever{i}/{i}, for example Lever2/2. It
            // gets an Animator, a BoxCollider and its script.
            var levers = Enumerable.Range(0, Wagons).Select(i =>
            {
                var lever = Scenes.Child(Scenes.Child(wagonGame.gameContainer, "Lever" + i), i.ToString());
                lever.AddComponent<Animator>();
                lever.AddComponent<BoxCollider>();
                return lever.AddComponent<GnomeBonusLever>();
            }).ToArray();
            wagonGame.labelsWagons = Enumerable.Range(0, Wagons).Select(i =>
            {
                var wagon = Scenes.Child(Scenes.Child(wagonGame.gameContainer, "Wagon" + i), i.ToString());
                wagon.AddComponent<Animator>();
                wagon.AddComponent<GnomeBonusWagon>();
                // Ending DropGem calls GemAnimationComplete. Ending DropSlime calls both slime
                // callbacks.
                wagon.AddComponent<ClipEvents>().On("DropGem", "GemAnimationComplete")
                    .On("DropSlime", "SlimeAnimationComplete", "SlimeProtectedAnimationComplete");
                // Each wagon's Coef child carries its coefficient label, in wagon order.
                return Scenes.Child(wagon, "Coef").AddComponent<SpriteFont>();
            }).ToArray();
            var gnome = Scenes.Child(wagonGame.gameContainer, "Gnome");
            gnome.AddComponent<Animator>();
            // Anchor i is lever i's transform, in the same order as the levers.
            gnome.AddComponent<GnomeBonusAnimator>().leversAnchors = levers.Select(l => l.transform).ToArray();
            // The Win and Lose clips each call a sound method and also
            // BonusGameGnomeWagonComplete.
            gnome.AddComponent<ClipEvents>().On("Lever", "BonusGameGnomeLeverComplete")
                .On("Win", "PlayGemSound", "BonusGameGnomeWagonComplete")
                .On("Lose", "PlaySlimeSound", "BonusGameGnomeWagonComplete");

            var chestGame = Scenes.Child(bonus, "ChestGame").AddComponent<GnomeSuperGameController>();
            chestGame.gameContainer = Scenes.Child(chestGame.gameObject, "Chests");
            // Chest ids count from 1; point and label 0 stand for none.
            var chests = Enumerable.Range(1, Chests).Select(id =>
            {
                var chest = Scenes.Child(chestGame.gameContainer, "Chest" + id);
                chest.AddComponent<Animator>();
                chest.AddComponent<BoxCollider>();
                chest.AddComponent<GnomeSuperChest>().chestId = id;
                chest.AddComponent<ClipEvents>().On("Win", "OpenAnimationComplete").On("Lose", "OpenAnimationComplete");
                return chest;
            }).ToArray();
            // Index 0 is null, so prizeLabels[id] is the prize label of chest id 1..3.
            chestGame.prizeLabels = new SpriteFont[] { null }.Concat(chests.Select(c => Scenes.Child(c, "Prize").AddComponent<SpriteFont>())).ToArray();
            var superGnome = Scenes.Child(chestGame.gameContainer, "Gnome");
            superGnome.AddComponent<Animator>();
            // points[0] is the Start transform and points[1..3] are the chests by id.
            superGnome.AddComponent<GnomeSuperAnimator>().points = new[] { Scenes.Child(chestGame.gameContainer, "Start").transform }
                .Concat(chests.Select(c => c.transform)).ToArray();
            superGnome.AddComponent<ClipEvents>().On("KeyOpen", "KeyAnimationComplete")
                .On("Win", "WinAnimationComplete").On("Lose", "LoseAnimationComplete");
            var arrow = Scenes.Child(chestGame.gameContainer, "Arrow");
            arrow.AddComponent<SpriteRenderer>();
            arrow.AddComponent<GnomeSuperArrow>();

            buttons["pick"] = word =>
            {
                int item = Parts.Item(word, Wagons);
                if (item >= 0)
                {
                    Parts.Tap(levers[item].GetComponent<Collider>(), levers[item].OnSwitch);
                }
            };
            buttons["door"] = word =>
            {
                int item = Parts.Item(word, Chests);
                if (item >= 0)
                {
                    // Item 0 opens chests[0], the chest whose chestId is 1.
                    var chest = chests[item].GetComponent<GnomeSuperChest>();
                    Parts.Tap(chest.GetComponent<Collider>(), chest.OnOpen);
                }
            };
        }
    }
}
