// Stand-in for UnityEngine.SceneManagement (the engine is not rebuilt here). There are no scene
// files: a load changes the active scene name at the end of the frame, destroys the objects not kept
// by DontDestroyOnLoad (single mode), then raises sceneLoaded, where the host builds the scene.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    public static class SceneManager
    {
        sealed class Load
        {
            internal string name;
            internal LoadSceneMode mode;
            internal AsyncOperation operation;
        }

        static readonly List<Load> loads = new List<Load>();
        static string activeScene = "";

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return new Scene(activeScene);
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // Any name is queued, as there are no scene files, unlike Unity, which logs an error
            // and loads nothing for a scene not in the build.
            loads.Add(new Load { name = sceneName, mode = mode });
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        // Progress climbs by 0.3 a frame to 0.9; the scene changes on the next frame end that
        // finds allowSceneActivation set.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            loads.Add(new Load { name = sceneName, mode = mode, operation = op });
            return op;
        }

        internal static void RunLoads()
        {
            foreach (var load in loads.ToArray())
            {
                var op = load.operation;
                if (op != null)
                {
                    if (op.progress < 0.9f)
                    {
                        op.progress = System.Math.Min(0.9f, op.progress + 0.3f);
                        continue;
                    }
                    if (!op.allowSceneActivation)
                    {
                        continue;
                    }
                }
                loads.Remove(load);
                Activate(load.name, load.mode);
                if (op != null)
                {
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
        }

        static void Activate(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                Engine.UnloadScene();
                activeScene = name;
            }
            var handlers = sceneLoaded;
            if (handlers == null)
            {
                return;
            }
            Engine.BeginDefer();
            try
            {
                foreach (UnityAction<Scene, LoadSceneMode> handler in handlers.GetInvocationList())
                {
                    try
                    {
                        handler(new Scene(name), mode);
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            finally
            {
                Engine.EndDefer();
            }
        }

        internal static void Reset()
        {
            loads.Clear();
            activeScene = "";
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
