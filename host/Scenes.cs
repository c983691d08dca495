// The objects of each scene that the code needs, built in code as the scene file would hold them:
// the controllers with their serialized fields, and the children the code finds by name or tag.
using System;
using System.Collections.Generic;
using Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Scenes
    {
        private static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>
        {
            { "SplashScreen", BuildSplash },
            { "SlotMenuLoader", BuildSlotMenuLoader },
            { "SlotmenuDemo", () => SlotScene.Build(buttons) },
            { "Slotmenu", () => SlotScene.Build(buttons) }
        };

        // What the typed words do in the scene that is up.
        private static Dictionary<string, Action<string>> buttons = new Dictionary<string, Action<string>>();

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
            SlotScene.RegisterPrefabs();
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                loadedAt = Time.frameCount;
                buttons = new Dictionary<string, Action<string>>();
                Ready = () => true;
                Action build;
                if (Builders.TryGetValue(scene.name, out build))
                {
                    Debug.Log("[Host] Scene " + scene.name + " loaded.");
                    build();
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
        private static void PopupRoot()
        {
            new GameObject("Manager").AddComponent<PopupManager>();
        }

        // A container with its "Progress Bar": the bar and its percentage label.
        private static GameObject ProgressContainer(string name)
        {
            var container = new GameObject(name);
            var bar = Child(container, "Progress Bar").AddComponent<LoadingProgressBar>();
            bar.ProgressBar = bar.gameObject.AddComponent<UIProgressBar>();
            bar.ProgressLabel = Child(bar.gameObject, "Label").AddComponent<UILabel>();
            container.SetActive(false);
            return container;
        }

        private static void BuildSplash()
        {
            PopupRoot();
            var root = new GameObject("PrepareApplication");
            var appsFlyer = root.AddComponent<AppsFlyerController>();
            appsFlyer.enabled = false;
            var prepare = root.AddComponent<PrepareApplication>();
            prepare.iOS = ProgressContainer("iOS");
            prepare.appsFlyerController = appsFlyer;
        }

        private static void BuildSlotMenuLoader()
        {
            PopupRoot();
            var loader = new GameObject("SceneLoader").AddComponent<SceneLoader>();
            loader.iOS = ProgressContainer("iOS");
            loader.android = ProgressContainer("android");
        }
    }
}
