// The objects of each scene that the code needs, built in code as the scene file would hold them:
// the controllers with their serialized fields, and the children the code finds by name or tag.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// Marks a static method that builds a scene's objects: void (Dictionary&lt;string, Action&lt;string&gt;&gt; buttons).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class SceneAttribute : Attribute
    {
        public SceneAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// Marks a static method that builds a prefab for Resources.Load(path): GameObject ().
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class PrefabAttribute : Attribute
    {
        public PrefabAttribute(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }

    /// <summary>
    /// Marks a static method that adds typed words to every scene the host builds (a scene's own word
    /// of the same name wins): void (Dictionary&lt;string, Action&lt;string&gt;&gt; buttons).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class WordsAttribute : Attribute
    {
    }

    public static class Scenes
    {
        private static readonly Dictionary<string, MethodInfo> Builders = new Dictionary<string, MethodInfo>();

        public static IEnumerable<MethodInfo> Marked<T>() where T : Attribute
        {
            return typeof(Scenes).Assembly.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(m => m.GetCustomAttributes<T>().Any());
        }

        // What the typed words do in the scene that is up.
        private static Dictionary<string, Action<string>> buttons = new Dictionary<string, Action<string>>();

        // The typed words of the scene that is up; an open popup adds its own (PopupWords).
        public static Dictionary<string, Action<string>> Buttons
        {
            get { return buttons; }
        }

        private static int loadedAt;

        public static bool Ended { get; private set; }

        // Whether the scene takes a typed word now (a slot takes none while it spins).
        public static Func<bool> Ready = () => true;

        public static bool HasButtons
        {
            get { return buttons.Count > 0 && Ready(); }
        }

        public static int FramesUp
        {
            get { return Time.frameCount - loadedAt; }
        }

        private static bool registered;

        public static void Register()
        {
            Ended = false;
            if (registered)
            {
                return;
            }
            registered = true;
            foreach (var method in Marked<SceneAttribute>())
            {
                foreach (var scene in method.GetCustomAttributes<SceneAttribute>())
                {
                    Builders[scene.Name] = method;
                }
            }
            foreach (var method in Marked<PrefabAttribute>())
            {
                foreach (var prefab in method.GetCustomAttributes<PrefabAttribute>())
                {
                    Resources.Register(prefab.Path, () => (GameObject)method.Invoke(null, null));
                }
            }
            // Each slot's own scene (its id), which the slot loader loads into the slot menu scene.
            foreach (var slot in Marked<SlotAttribute>().SelectMany(m => m.GetCustomAttributes<SlotAttribute>()))
            {
                Builders[slot.Id] = typeof(SlotScene).GetMethod("BuildSlot");
            }
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                // An additive scene joins the one that is up: its words and readiness add to it.
                var below = mode == LoadSceneMode.Additive ? Ready : null;
                if (below == null)
                {
                    loadedAt = Time.frameCount;
                    buttons = new Dictionary<string, Action<string>>();
                }
                Ready = () => true;
                MethodInfo build;
                if (Builders.TryGetValue(scene.name, out build))
                {
                    Debug.Log("[Host] Scene " + scene.name + " loaded.");
                    build.Invoke(null, new object[] { buttons });
                    foreach (var words in Marked<WordsAttribute>())
                    {
                        words.Invoke(null, new object[] { buttons });
                    }
                    var own = Ready;
                    Ready = below == null ? own : () => below() && own();
                }
                else
                {
                    Debug.Log("[Host] Scene " + scene.name + " was asked for; the host does not build it yet.");
                    Ended = true;
                }
            };
        }

        public static void Press(string word)
        {
            var name = word.Split(' ')[0];
            Action<string> press;
            if (buttons.TryGetValue(name, out press))
            {
                press(word.Substring(name.Length).Trim());
            }
            else
            {
                Debug.Log("[Host] No button [" + name + "] here; this scene has: " + string.Join(", ", buttons.Keys));
            }
        }

        public static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent.transform);
            }
            return go;
        }

        // The popups' parent, which every scene holds.
        public static void PopupRoot()
        {
            new GameObject("Manager").AddComponent<PopupManager>();
        }

        // A container with its "Progress Bar": the bar and its percentage label.
        public static GameObject ProgressContainer(string name)
        {
            var container = new GameObject(name);
            var bar = Child(container, "Progress Bar").AddComponent<LoadingProgressBar>();
            bar.ProgressBar = bar.gameObject.AddComponent<UIProgressBar>();
            bar.ProgressLabel = Child(bar.gameObject, "Label").AddComponent<UILabel>();
            container.SetActive(false);
            return container;
        }

        [Scene("SplashScreen")]
        private static void BuildSplash(Dictionary<string, Action<string>> buttons)
        {
            PopupRoot();
            // The attribution object keeps itself across scenes; the UI root, which the restore popup
            // and Reconnect look up by name, goes with the splash.
            var appsFlyer = new GameObject("AppsFlyer").AddComponent<AppsFlyerController>();
            appsFlyer.enabled = false;
            var prepare = new GameObject("UI Root (2D)").AddComponent<PrepareApplication>();
            prepare.iOS = ProgressContainer("iOS");
            prepare.appsFlyerController = appsFlyer;
            Ready = PopupShown;
        }

        // The splash and the loader take only the words of the popups they show.
        private static bool PopupShown()
        {
            return PopupManager.Instance != null && PopupManager.Instance.transform.Cast<Transform>().Any(popup => !popup.name.StartsWith("SystemPreloader"));
        }

        [Scene("SlotMenuLoader")]
        private static void BuildSlotMenuLoader(Dictionary<string, Action<string>> buttons)
        {
            PopupRoot();
            var loader = new GameObject("SceneLoader").AddComponent<SceneLoader>();
            loader.iOS = ProgressContainer("iOS");
            loader.android = ProgressContainer("android");
            Ready = PopupShown;
        }
    }
}
