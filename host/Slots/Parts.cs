// Shared pieces of the classic slots' scene parts (host/Slots/*.cs): objects with their components,
// missing art as blank sprites, taps that reach only a shown and enabled collider, and the host's
// report of the bonus answers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Core.Server;
using UnitySlot;
using UnityEngine;

namespace Host
{
    public static class Parts
    {
        // A part whose scripts wake only when it is shown, after its fields are set.
        public static GameObject Hidden(GameObject parent, string name)
        {
            var go = Scenes.Child(parent, name);
            go.SetActive(false);
            return go;
        }

        public static T Add<T>(GameObject parent, string name) where T : Component
        {
            return Scenes.Child(parent, name).AddComponent<T>();
        }

        public static T[] Many<T>(GameObject parent, string name, int count) where T : Component
        {
            return Enumerable.Range(0, count).Select(i => Add<T>(parent, name + i)).ToArray();
        }

        public static UILabel Label(GameObject parent, string name)
        {
            return Add<UILabel>(parent, name);
        }

        public static Sprite Art(string name)
        {
            return (Sprite)Resources.Load(name, typeof(Sprite));
        }

        public static Sprite[] Arts(string name, int count)
        {
            return Enumerable.Range(0, count).Select(i => Art(name + i)).ToArray();
        }

        // A BonusWinAnimation that counts its score into the win bar in 0.9 s, after the one before
        // it (the scenes chain them, so that the scores add up one after another).
        public static BonusWinAnimation WinAnimation(GameObject go, BonusWinAnimation prev = null)
        {
            var animation = go.AddComponent<BonusWinAnimation>();
            SlotScene.Set(animation, "animationTime", 0.9f);
            SlotScene.Set(animation, "prev", prev);
            return animation;
        }

        public static BonusWinAnimation[] WinAnimations(GameObject parent, string name, int count)
        {
            var animations = new BonusWinAnimation[count];
            for (int i = 0; i < count; i++)
            {
                animations[i] = WinAnimation(Scenes.Child(parent, name + i), i > 0 ? animations[i - 1] : null);
            }
            return animations;
        }

        // The reels' symbol art, symbols 1..11.
        public static Sprite[] Symbols()
        {
            return Enumerable.Range(1, 11).Select(i => Art("Slots/symbol" + i)).ToArray();
        }

        public static void Set(object target, string field, object value)
        {
            SlotScene.Set(target, field, value);
        }

        // A touch reaches a collider only while it is enabled and its object is shown.
        public static void Tap(Collider collider, Action action)
        {
            if (collider.enabled && collider.gameObject.activeInHierarchy)
            {
                action();
            }
            else
            {
                Debug.Log("[Host] " + collider.gameObject.name + " cannot be picked now.");
            }
        }

        // The 1-based item of a typed word ("pick 2"), or -1.
        public static int Item(string word, int count)
        {
            int item;
            return int.TryParse(word, out item) && item >= 1 && item <= count ? item - 1 : -1;
        }

        // The slot's bonus part and the keywords (with their bonus symbols) that its spins queue.
        public static GameObject Bonus(SlotController controller, params string[] keywords)
        {
            var bonus = Hidden(controller.gameObject, "Bonus");
            controller.bonusGame = bonus;
            controller.bonusKeywords = keywords.Select(k => new BonusGameData { Keyword = k.Split(':')[0], Symbol = k.Contains(':') ? int.Parse(k.Split(':')[1]) : 9 }).ToArray();
            controller.gameObject.AddComponent<BonusReport>();
            return bonus;
        }
    }

    /// <summary>
    /// The events in the clips of an object's animator (the engine stand-in plays no clips): when the
    /// animator's trigger is set, the clip it starts calls the named methods of the object's scripts
    /// after the clip's length, as its animation events would; the trigger is used up.
    /// </summary>
    public class ClipEvents : MonoBehaviour
    {
        private readonly List<KeyValuePair<string, string[]>> clips = new List<KeyValuePair<string, string[]>>();
        private Animator animator;

        public float length = 1f;

        public ClipEvents On(string trigger, params string[] methods)
        {
            clips.Add(new KeyValuePair<string, string[]>(trigger, methods));
            return this;
        }

        void Update()
        {
            animator = animator ?? GetComponent<Animator>();
            foreach (var clip in clips)
            {
                if (animator.GetBool(clip.Key))
                {
                    animator.ResetTrigger(clip.Key);
                    StartCoroutine(Play(clip.Value));
                }
            }
        }

        private IEnumerator Play(string[] methods)
        {
            yield return new WaitForSeconds(length);
            foreach (var method in methods)
            {
                SendMessage(method, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// The host's window on a bonus game: prints each answer and the hand-back.
    /// </summary>
    public class BonusReport : MonoBehaviour
    {
        private string lastResponse;
        private bool inBonus;

        void Update()
        {
            var controller = GetComponent<SlotController>();
            var game = GameState.CurrentGame;
            if (controller.slotState == SlotGameState.Bonus)
            {
                if (!inBonus)
                {
                    inBonus = true;
                    lastResponse = game.LastResponse;
                    Debug.Log("[Bonus] " + string.Join(", ", game.CurrentSuperGames.Select(g => g.Keyword)) + " won; pick on.");
                }
                if (game.LastResponse != lastResponse)
                {
                    lastResponse = game.LastResponse;
                    var bonus = GameState.BonusGame;
                    Debug.Log(game.IsError
                        ? "[Bonus] error: " + game.LastResponse
                        : string.Format("[Bonus] {0} (coef {1}), lives {2}{3}", bonus.Score > 0 ? "won " + StringUtil.FormatMoney(bonus.Score) : "missed",
                            bonus.Coef, bonus.Lives, bonus.StartDoorGame ? ", on to the next game" : string.Empty));
                }
            }
            else if (inBonus)
            {
                inBonus = false;
                Debug.Log(string.Format("[Bonus] over: win {0}, balance {1}", StringUtil.FormatMoney(game.TotalWinScore), StringUtil.FormatMoney(SessionData.Instance.Balance)));
            }
        }
    }
}
