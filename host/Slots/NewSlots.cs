// What the newer slots' scenes share: children built inactive (so their scripts wake once their
// fields are set, as a scene file's objects do), blank art, the slot's bonus games and its symbols.
using System;
using System.Collections.Generic;
using System.Linq;
using UnitySlot;
using UnityEngine;

namespace Host
{
    public static class NewSlots
    {
        public static Sprite Art(string name)
        {
            return (Sprite)Resources.Load(name, typeof(Sprite));
        }

        // An inactive child: the caller adds the components, sets their fields, then activates it.
        public static GameObject Off(GameObject parent, string name)
        {
            var go = Scenes.Child(parent, name);
            go.SetActive(false);
            return go;
        }

        public static GameObject[] Children(GameObject parent, string name, int count, bool active = true)
        {
            return Enumerable.Range(0, count).Select(i =>
            {
                var go = Scenes.Child(parent, name + i);
                go.SetActive(active);
                return go;
            }).ToArray();
        }

        // The reels' art for symbols 1..count, for slots whose symbols go above the scene's 11.
        public static void Symbols(int count)
        {
            var info = GameObject.FindGameObjectWithTag("SlotContainer").GetComponent<CurrentSlotInfo>();
            info.icons = Enumerable.Range(1, count).Select(i => Art("Slots/symbol" + i)).ToArray();
        }

        // The slot's bonus games, keyed as the server's flags name them. SlotController.Awake has
        // already handed its (empty) list to the game state, so the state gets this one too.
        public static void BonusGames(SlotController controller, params string[] keywords)
        {
            controller.bonusKeywords = keywords.Select(k => new BonusGameData { Keyword = k, Symbol = 9 }).ToArray();
            GameState.CurrentGame.BonusKeywords = controller.bonusKeywords;
        }

        // A number drawn with digit sprites, set up before it wakes.
        public static SpriteNumber Number(GameObject parent, string name)
        {
            var go = Off(parent, name);
            var number = go.AddComponent<SpriteNumber>();
            var digit = Scenes.Child(go, "Digit").AddComponent<SpriteRenderer>();
            digit.sprite = Art("Digits/0");
            SlotScene.Set(number, "numbers", new[] { digit });
            SlotScene.Set(number, "numTemplates", Enumerable.Range(0, 11).Select(i => Art("Digits/" + (i < 10 ? i.ToString() : "point"))).ToArray());
            go.SetActive(true);
            return number;
        }

        public static Animator[] Animators(GameObject parent, string name, int count)
        {
            return Children(parent, name, count).Select(go => go.AddComponent<Animator>()).ToArray();
        }

        // A spot that takes taps (a collider), as the bonus games' pickable things have.
        public static Collider Tap(GameObject parent, string name)
        {
            return Scenes.Child(parent, name).AddComponent<BoxCollider>();
        }

        // The typed word taps the N-th of the spots that are up now ("pick 2"), which sends the
        // method to the game, as the spot's tap would; a spot whose collider is off takes no tap.
        public static void Taps(Dictionary<string, Action<string>> buttons, string word, params (Collider Spot, Component Game, string Method)[] spots)
        {
            buttons[word] = arg =>
            {
                var up = spots.Where(s => s.Spot.gameObject.activeInHierarchy).ToList();
                int n;
                if (!int.TryParse(arg.Length == 0 ? "1" : arg, out n) || n < 1 || n > up.Count)
                {
                    Debug.Log(string.Format("[Host] {0}: {1} can be tapped now", word, up.Count == 0 ? "nothing" : "1.." + up.Count));
                }
                else if (!up[n - 1].Spot.enabled)
                {
                    Debug.Log("[Host] " + word + " " + n + " takes no tap now.");
                }
                else
                {
                    up[n - 1].Game.SendMessage(up[n - 1].Method);
                }
            };
        }

        // The bonus games' part of the slot scene: MainBonusController with the slot's games.
        public static GameObject BonusRoot(SlotController controller)
        {
            var root = Off(controller.gameObject, "Bonus");
            controller.bonusGame = root;
            return root;
        }

        public static void StartBonus(GameObject root, params BonusGameBase[] games)
        {
            SlotScene.Set(root.AddComponent<MainBonusController>(), "superGames", games);
        }

        // Named one-frame clips for the slot's SlotAnimationPlayers.
        public static void Clips(GameObject parent, params string[] names)
        {
            var library = Scenes.Child(parent, "Animations").AddComponent<SlotAnimationLibrary>();
            foreach (var name in names)
            {
                var clip = Scenes.Child(library.gameObject, name).AddComponent<SlotAnimation>();
                clip.ClipName = name;
                clip.Frames = new[] { Art("Clips/" + name) };
            }
        }
    }
}
