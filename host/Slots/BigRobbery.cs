// The big robbery slot's own parts, as its scene holds them: the reels' decoration (win frames, line
// score, the keys: symbol 13), the risk game's two bags, and the bonus part (three or more keys): the five vaults, then the
// code lock's three keys, then the two doors; two BonusSelectors open the vaults first each time.
// Typed words in the bonus: `pick 1`..`pick 5` open a vault, `door 1`..`door 3` try a key in the lock,
// `door 1` / `door 2` run through a door, `ok` presses the button of the end or win screen shown.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Builds the big robbery slot's part of the slot scene and its typed words. It swaps in a
    /// 13-symbol icon set, adds the reels decoration under mainGame, dresses the RedBlack risk
    /// child with bags and a two-collider picker, and lays out the bonus's three stages: the vault
    /// safe, the key door and the second door. The stages are built last to first, because Safe
    /// takes the Door and Door takes the Door2 it hands play to. The `pick`, `door` and `ok` words
    /// find their target by which stage object is active in the hierarchy when the word comes in.
    /// </summary>
    public static class BigRobberySlot
    {
        [Slot("bigrobbery")]
        public static void Build(SlotController controller, Dictionary<string, Action<string>> buttons)
        {
            // Thirteen symbols: the slot's art goes up to the key.
            var icons = Enumerable.Range(1, 13).Select(i => Parts.Art("Slots/symbol" + i)).ToArray();
            // BuildSlot creates the tagged SlotContainer with 11 icons before it runs the [Slot]
            // methods, so this lookup finds it and replaces them with these 13; the reels manager
            // gets the same array.
            GameObject.FindGameObjectWithTag("SlotContainer").GetComponent<CurrentSlotInfo>().icons = icons;
            controller.SlotReelsManager.FillIcons(icons);
            Decor(Parts.Hidden(controller.mainGame, "ReelsDecor"));
            // The risk game's two bags: `black` picks the left one, `red` the right one.
            var risk = controller.riskGame.transform.Find("RedBlack").GetComponent<RedBlackRiskController>();
            // RiskScene.Build runs before the [Slot] methods, and that order is what puts a
            // RedBlack child with its controller under riskGame for the lookup above.
            var bags = Scenes.Child(risk.gameObject, "Bags");
            var animator = bags.AddComponent<BigRobbery.RedBlackAnimator>();
            Parts.Set(animator, "animator", bags.AddComponent<Animator>());
            Parts.Set(animator, "leftBag", Parts.Add<Animator>(bags, "LeftBag"));
            Parts.Set(animator, "rightBag", Parts.Add<Animator>(bags, "RightBag"));
            Parts.Set(animator, "arrows", Parts.Add<SpriteRenderer>(bags, "Arrows"));
            var picker = Parts.Add<BigRobbery.RedBlackPicker>(risk.gameObject, "Picker");
            var left = Parts.Add<BoxCollider>(picker.gameObject, "Left");
            var right = Parts.Add<BoxCollider>(picker.gameObject, "Right");
            // The left collider is the black picker and the right one the red, and the `black` and
            // `red` words below follow that pairing.
            Parts.Set(picker, "blackPickerCollider", left);
            Parts.Set(picker, "redPickerCollider", right);
            Parts.Set(risk, "animator", animator);
            Parts.Set(risk, "picker", picker);
            // Each word sets the bag animation to its side before making the risk choice.
            buttons["red"] = word => Parts.Tap(right, () => { animator.SetRight(); risk.RedChoice(); });
            buttons["black"] = word => Parts.Tap(left, () => { animator.SetLeft(); risk.BlackChoice(); });

            var bonus = Parts.Bonus(controller, "supergame:13");
            var safeObject = Scenes.Child(bonus, "Safe");
            var doorObject = Parts.Hidden(bonus, "Door");
            var door2Object = Parts.Hidden(bonus, "Door2");
            // Two selectors sit on the bonus, both with the safe as their first stage, each
            // pointing to one of the door stages as the next.
            foreach (var next in new[] { doorObject, door2Object })
            {
                var selector = bonus.AddComponent<BonusSelector>();
                Parts.Set(selector, "bonus", safeObject);
                Parts.Set(selector, "superbonus", next);
            }
            // Built last to first, because each stage needs the next one's component to store as
            // its follow-up.
            var door2 = Door2(door2Object);
            var door = Door(doorObject, door2);
            var safe = Safe(safeObject, door);

            buttons["pick"] = word =>
            {
                int item = Parts.Item(word, 5);
                // The vault index names both the child Vault0 to Vault4 made in Safe and the
                // handler in this array, so `pick` is ignored unless the safe stage is showing and
                // the item is valid.
                var vaults = new Action[] { safe.OpenVault1, safe.OpenVault2, safe.OpenVault3, safe.OpenVault4, safe.OpenVault5 };
                if (item >= 0 && safeObject.activeInHierarchy)
                {
                    Parts.Tap(safeObject.transform.Find("Vault" + item).GetComponent<Collider>(), vaults[item]);
                }
            };
            buttons["door"] = word =>
            {
                // The key door is checked first; its keys are the children Key0 to Key2, so the
                // same word picks a key while that stage is up and a door once only Door2 is
                // active.
                if (doorObject.activeInHierarchy)
                {
                    int item = Parts.Item(word, 3);
                    if (item >= 0)
                    {
                        var key = doorObject.transform.Find("Key" + item).gameObject;
                        Parts.Tap(key.GetComponent<Collider>(), () => door.SetKey(key));
                    }
                }
                else if (door2Object.activeInHierarchy)
                {
                    int item = Parts.Item(word, 2);
                    if (item >= 0)
                    {
                        // Door2 names its doors Door0 and Door1, so item 0 is the collider stored
                        // as door1 and item 1 the one stored as door2.
                        var way = door2Object.transform.Find("Door" + item).gameObject;
                        Parts.Tap(way.GetComponent<Collider>(), () => door2.SetDoor(way));
                    }
                }
            };
            // The button on each end or win screen.
            var screens = new List<KeyValuePair<GameObject, Action>>();
            // Each end or win screen is paired with the handler its button runs; both Door2
            // screens end the bonus, while the door's win screen leads on to Door2.
            foreach (var end in new[] { "DetectiveEnd", "PolicemanEnd", "KeysNotFoundEnd" })
            {
                screens.Add(new KeyValuePair<GameObject, Action>(safeObject.transform.Find(end).gameObject, safe.EndingGame));
            }
            screens.Add(new KeyValuePair<GameObject, Action>(doorObject.transform.Find("WinEnd").gameObject, door.StartDoor2));
            screens.Add(new KeyValuePair<GameObject, Action>(doorObject.transform.Find("LoseEnd").gameObject, door.Ending));
            screens.Add(new KeyValuePair<GameObject, Action>(door2Object.transform.Find("WinEnd").gameObject, door2.Ending));
            screens.Add(new KeyValuePair<GameObject, Action>(door2Object.transform.Find("LoseEnd").gameObject, door2.Ending));
            buttons["ok"] = word =>
            {
                // The active screens are collected with ToList before any handler runs, so a
                // screen that a handler shows is not pressed by the same `ok`.
                foreach (var screen in screens.Where(s => s.Key.activeInHierarchy).ToList())
                {
                    screen.Value();
                }
            };
        }

        /// <summary>
        /// The reels decoration has 9 line renderers, places and frames, one per line, and 15
        /// winning icons, one per cell of the 5x3 reels (reel * 3 + row runs from 0 to 14); the
        /// base line material is read from the first line renderer.
        /// </summary>
        private static void Decor(GameObject go)
        {
            var decor = go.AddComponent<BigRobbery.ReelsDecor>();
            Parts.Set(decor, "shadow", Parts.Art("BigRobbery/shadow"));
            var lines = Parts.Many<SpriteRenderer>(go, "Line", 9);
            Parts.Set(decor, "lines", lines);
            Parts.Set(decor, "linesPl", Enumerable.Range(0, 9).Select(i => Scenes.Child(go, "LinePlace" + i)).ToArray());
            Parts.Set(decor, "lineMaterialBase", lines[0].material);
            Parts.Set(decor, "frames", Parts.Arts("BigRobbery/frame", 9));
            Parts.Set(decor, "winningOverlay", Enumerable.Range(0, 15).Select(i =>
            {
                var icon = Scenes.Child(go, "Icon" + i).AddComponent<BigRobbery.WinningIcon>();
                icon.frameRenderer = Parts.Add<SpriteRenderer>(icon.gameObject, "Frame");
                return icon;
            }).ToArray());
            // The line score shows its frame through a UI2DSprite on itself and its text through a
            // Label child.
            var score = Scenes.Child(go, "LineScore").AddComponent<BigRobbery.LineScore>();
            Parts.Set(score, "frameRenderer", score.gameObject.AddComponent<UI2DSprite>());
            Parts.Set(score, "label", Parts.Label(score.gameObject, "Label"));
            Parts.Set(decor, "lineScoreObject", score);
            go.SetActive(true);
        }

        /// <summary>
        /// Every list below is made from the same vaults list, so index i in each list refers to
        /// the child named Vault followed by i.
        /// </summary>
        private static BigRobbery.Safe Safe(GameObject go, Door door)
        {
            var safe = go.AddComponent<BigRobbery.Safe>();
            Parts.Set(safe, "winScoreLabel", Parts.Label(go, "WinScore"));
            Parts.Set(safe, "keysNotFoundScoreLabel", Parts.Label(go, "KeysNotFoundScore"));
            var vaults = Enumerable.Range(0, 5).Select(i => Scenes.Child(go, "Vault" + i)).ToList();
            Parts.Set(safe, "vaultDoors", vaults.Select(v => v.AddComponent<Animator>()).ToList());
            Parts.Set(safe, "vaultColliders", vaults.Select(v => v.AddComponent<BoxCollider>()).ToList());
            Parts.Set(safe, "medals", vaults.Select(v => Scenes.Child(v, "Medal")).ToList());
            Parts.Set(safe, "coefs", vaults.Select(v => Parts.Label(v, "Coef")).ToList());
            Parts.Set(safe, "Keys", vaults.Select(v => Scenes.Child(v, "Key")).ToList());
            Parts.Set(safe, "Moneys", vaults.Select(v => Scenes.Child(v, "Money")).ToList());
            Parts.Set(safe, "Detectives", vaults.Select(v => Parts.Add<Animator>(v, "Detective")).ToList());
            var policemen = vaults.Select(v => Parts.Add<Animator>(v, "Policeman")).ToList();
            // Each policeman gets a Whistling component, and each bandit below gets a Shoot
            // component on its animator object; the bandit fields share the children's names.
            policemen.ForEach(p => p.gameObject.AddComponent<Whistling>());
            Parts.Set(safe, "Policemans", policemen);
            foreach (var bandit in new[] { "bandit1", "bandit2" })
            {
                var animator = Parts.Add<Animator>(go, bandit);
                animator.gameObject.AddComponent<Shoot>();
                Parts.Set(safe, bandit, animator);
            }
            Parts.Set(safe, "DetectiveEnd", Scenes.Child(go, "DetectiveEnd"));
            Parts.Set(safe, "PolicemanEnd", Scenes.Child(go, "PolicemanEnd"));
            Parts.Set(safe, "keysNotFoundEnd", Scenes.Child(go, "KeysNotFoundEnd"));
            // The Door built before the safe fills its bonus2 field.
            Parts.Set(safe, "bonus2", door);
            return safe;
        }

        private static Door Door(GameObject go, Door2 door2)
        {
            var door = go.AddComponent<Door>();
            Parts.Set(door, "WinWinLabel", Parts.Label(go, "WinWin"));
            Parts.Set(door, "LoseWinLabel", Parts.Label(go, "LoseWin"));
            Parts.Set(door, "medal", Scenes.Child(go, "Medal"));
            Parts.Set(door, "coef", Parts.Label(go, "Coef"));
            Parts.Set(door, "WinEnd", Scenes.Child(go, "WinEnd"));
            Parts.Set(door, "LoseEnd", Scenes.Child(go, "LoseEnd"));
            // Key children are numbered from 0 and the fields from 1, so child Key0 fills
            // Key1Collider and Key2 fills Key3Collider.
            for (int i = 0; i < 3; i++)
            {
                Parts.Set(door, "Key" + (i + 1) + "Collider", Parts.Add<BoxCollider>(go, "Key" + i));
            }
            Parts.Set(door, "Vault", Scenes.Child(go, "Vault"));
            // These three animator fields share the names of their children.
            foreach (var animator in new[] { "VaultAnimated", "Keyboard", "Wheel" })
            {
                Parts.Set(door, animator, Parts.Add<Animator>(go, animator));
            }
            // Door2 fills the door's Bonus3 field.
            Parts.Set(door, "Bonus3", door2);
            return door;
        }

        private static Door2 Door2(GameObject go)
        {
            var door2 = go.AddComponent<Door2>();
            Parts.Set(door2, "WinWinLabel", Parts.Label(go, "WinWin"));
            Parts.Set(door2, "LoseWinLabel", Parts.Label(go, "LoseWin"));
            Parts.Set(door2, "winEnd", Scenes.Child(go, "WinEnd"));
            Parts.Set(door2, "loseEnd", Scenes.Child(go, "LoseEnd"));
            // Child Door0 fills field door1 and Door1 fills door2; the `door` word finds them by
            // the child names.
            Parts.Set(door2, "door1", Parts.Add<BoxCollider>(go, "Door0"));
            Parts.Set(door2, "door2", Parts.Add<BoxCollider>(go, "Door1"));
            Parts.Set(door2, "fence1", Scenes.Child(go, "Fence1"));
            Parts.Set(door2, "fence2", Scenes.Child(go, "Fence2"));
            Parts.Set(door2, "bandit1", Parts.Add<Animator>(go, "Bandit1"));
            Parts.Set(door2, "bandit2", Parts.Add<Animator>(go, "Bandit2"));
            // The arrest: the police car drives in, its bottom part joined to it.
            var cutScene = Parts.Add<Animator>(go, "CutScene");
            Parts.Set(door2, "cutScene", cutScene);
            // The car is filled while hidden and switched on afterwards; its bottom is a CarBottom
            // child of the stage, not of the car.
            var car = Parts.Hidden(cutScene.gameObject, "Car").AddComponent<CarRoot>();
            Parts.Set(car, "bottom", Scenes.Child(go, "CarBottom").transform);
            car.gameObject.SetActive(true);
            return door2;
        }
    }
}
