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

        // The reels' info box of type T, off, with its state objects (stateObjects) by name.
        public static T InfoBox<T>(GameObject main, out GameObject[] states, params string[] stateNames) where T : MonoBehaviour
        {
            var box = Off(main, "InfoBox").AddComponent<T>();
            states = stateNames.Select(name => Scenes.Child(box.gameObject, name)).ToArray();
            SlotScene.Set(box, "stateObjects", states);
            return box;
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

        private static readonly Dictionary<string, (Collider Spot, Component Game, string Method)[]> TapWords =
            new Dictionary<string, (Collider, Component, string)[]>();

        // The typed word taps the N-th of the spots that are up now ("pick 2"), which sends the
        // method to the game, as the spot's tap would; a spot whose collider is off takes no tap.
        public static void Taps(Dictionary<string, Action<string>> buttons, string word, params (Collider Spot, Component Game, string Method)[] spots)
        {
            TapWords[word] = spots;
            buttons[word] = arg =>
            {
                var up = Up(word);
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

        private static List<(Collider Spot, Component Game, string Method)> Up(string word)
        {
            return TapWords[word].Where(s => s.Spot != null && s.Spot.gameObject.activeInHierarchy).ToList();
        }

        // The N (from 1) of the first spot that is up and takes a tap now, 0 when none does.
        public static int FirstOpen(string word = "pick")
        {
            return Up(word).FindIndex(s => s.Spot.enabled) + 1;
        }

        // The five-card double game of the slot scene, with the slot's own step counter and cards
        // in place of the common ones.
        public static FiveCardsRiskController FiveCards<TStep>(SlotController controller, Action<TStep> setStep) where TStep : RiskStepController
        {
            var game = controller.riskGame.transform.Find("FiveCards").GetComponent<FiveCardsRiskController>();
            var stepObject = game.stepController.gameObject;
            UnityEngine.Object.DestroyImmediate(game.stepController);
            var step = stepObject.AddComponent<TStep>();
            step.label = stepObject.GetComponent<UILabel>();
            setStep(step);
            game.stepController = step;
            return game;
        }

        public static void Cards<TCard>(FiveCardsRiskController game, Action<TCard> setCard) where TCard : CardController
        {
            game.Cards = game.Cards.Select(old =>
            {
                var go = old.gameObject;
                UnityEngine.Object.DestroyImmediate(old);
                var card = go.AddComponent<TCard>();
                card.CardParts = new[] { "Top", "Center", "Bottom" }.Select(part => Scenes.Child(go, part).AddComponent<SpriteRenderer>()).ToArray();
                card.Back = go.GetComponent<SpriteRenderer>();
                setCard(card);
                return (AbstractCardController)card;
            }).ToArray();
        }

        public static Sprite[] Sprites(string name, int count)
        {
            return Enumerable.Range(0, count).Select(i => Art(name + i)).ToArray();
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
