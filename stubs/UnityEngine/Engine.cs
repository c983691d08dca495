// Part of the Unity engine stand-in (not a Unity type): the scene registry and the lifecycle
// (Awake, OnEnable, Start, Update, OnDisable), FindObjectsOfType. Destroys.cs ends objects,
// Cloner.cs makes instances.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static partial class Engine
    {
        internal enum Phase { Between, Update, EndOfFrame, After }

        internal static Phase phase = Phase.Between;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<double, Object>> delayedDestroys = new List<KeyValuePair<double, Object>>();
        static int deferDepth;
        static readonly List<GameObject> deferred = new List<GameObject>();
        static readonly HashSet<GameObject> deferredSet = new HashSet<GameObject>();

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            Defer(go);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (var go in objects.ToArray())
            {
                if (!go.engineDestroyed)
                {
                    yield return go;
                }
            }
        }

        internal static MonoBehaviour[] Behaviours()
        {
            return behaviours.ToArray();
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
                RefreshBehaviour(mb);
            }
        }

        // While a built scene wakes, a message reaches only the scripts that have woken.
        internal static bool waking;

        // While deferring (building a scene or a prefab instance), objects wake only at the end,
        // once their fields are set, as Unity wakes a loaded scene.
        internal static void BeginDefer()
        {
            deferDepth++;
        }

        internal static void EndDefer()
        {
            if (--deferDepth > 0)
            {
                return;
            }
            waking = true;
            while (deferred.Count > 0)
            {
                var batch = deferred.ToArray();
                deferred.Clear();
                deferredSet.Clear();
                foreach (var go in batch)
                {
                    RefreshObject(go);
                }
            }
            waking = false;
        }

        static bool Defer(GameObject go)
        {
            if (deferDepth == 0)
            {
                return false;
            }
            if (deferredSet.Add(go))
            {
                deferred.Add(go);
            }
            return true;
        }

        internal static void RefreshTree(GameObject go)
        {
            RefreshObject(go);
            foreach (var child in go.transform.children.ToArray())
            {
                RefreshTree(child.engineOwner);
            }
        }

        internal static void RefreshObject(GameObject go)
        {
            if (go.engineDestroyed || go.isAsset || Defer(go))
            {
                return;
            }
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    RefreshBehaviour(mb);
                }
            }
        }

        // Brings one behaviour in line with its object's state: Awake on first activation, then
        // OnEnable/OnDisable as it becomes live or not; an inactive object loses its coroutines.
        internal static void RefreshBehaviour(MonoBehaviour mb)
        {
            var go = mb.engineOwner;
            if (mb.engineDestroyed || go == null || go.isAsset || Defer(go))
            {
                return;
            }
            if (!mb.engineAwoken && go.activeInHierarchy)
            {
                mb.engineAwoken = true;
                Call(mb, "Awake");
            }
            bool active = !mb.engineDestroyed && go.activeInHierarchy;
            bool live = active && mb.engineEnabled && mb.engineAwoken;
            if (live && !mb.engineLive)
            {
                mb.engineLive = true;
                Call(mb, "OnEnable");
            }
            else if (!live && mb.engineLive)
            {
                mb.engineLive = false;
                Call(mb, "OnDisable");
            }
            if (!active)
            {
                Coroutines.Stop(mb, c => true);
            }
        }

        internal static object Call(MonoBehaviour mb, string method, params object[] args)
        {
            var m = Messages.LifecycleMethod(mb.GetType(), method, args.Length);
            if (m == null)
            {
                return null;
            }
            object result = Messages.Invoke(m, mb, args.Length == 0 ? null : args);
            if (result is IEnumerator routine && method == "Start")
            {
                Coroutines.Start(mb, routine, null);
            }
            return result;
        }

        // The per-frame calls: Start for new live behaviours, then the named method for started ones.
        internal static void RunStarts()
        {
            foreach (var mb in Behaviours())
            {
                if (mb.engineLive && !mb.engineStarted && !mb.engineDestroyed)
                {
                    mb.engineStarted = true;
                    Call(mb, "Start");
                }
            }
        }

        internal static void RunUpdate(string method)
        {
            foreach (var mb in Behaviours())
            {
                if (mb.engineLive && mb.engineStarted && !mb.engineDestroyed)
                {
                    Call(mb, method);
                }
            }
        }

        internal static void Compact()
        {
            objects.RemoveAll(o => o.engineDestroyed);
            behaviours.RemoveAll(b => b.engineDestroyed);
        }

        internal static void Reset()
        {
            foreach (var go in objects.ToArray())
            {
                if (!go.engineDestroyed && go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            objects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            delayedDestroys.Clear();
            deferred.Clear();
            deferredSet.Clear();
            deferDepth = 0;
            phase = Phase.Between;
        }

        internal static List<Object> FindObjects(Type type, bool firstOnly)
        {
            var list = new List<Object>();
            foreach (var go in SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    list.Add(go);
                }
                foreach (var c in go.components)
                {
                    if (!c.engineDestroyed && type.IsInstanceOfType(c))
                    {
                        list.Add(c);
                    }
                }
                if (firstOnly && list.Count > 0)
                {
                    break;
                }
            }
            return list;
        }
    }
}
