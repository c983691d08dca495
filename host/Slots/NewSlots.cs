// What the newer slots' scenes share: children built inactive (so their scripts wake once their
// fields are set, as a scene file's objects do), blank art, the slot's bonus games and its symbols.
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
