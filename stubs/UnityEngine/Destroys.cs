// Part of the Unity engine stand-in (not a Unity type): Destroy takes effect at the end of the frame
// (or t seconds later); a GameObject takes its children along; OnDisable then OnDestroy are called.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static partial class Engine
    {
        internal static void RequestDestroy(Object obj, float t)
        {
            if (t > 0f)
            {
                delayedDestroys.Add(new KeyValuePair<double, Object>(Time.now + t, obj));
            }
            else if (!destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        internal static void RunDestroys()
        {
            for (int i = delayedDestroys.Count - 1; i >= 0; i--)
            {
                if (delayedDestroys[i].Key <= Time.now + Time.Epsilon)
                {
                    destroyQueue.Add(delayedDestroys[i].Value);
                    delayedDestroys.RemoveAt(i);
                }
            }
            for (int rounds = 0; destroyQueue.Count > 0 && rounds < 100; rounds++)
            {
                var batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.engineDestroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.isAsset)
                {
                    Debug.LogError("Destroying assets is not permitted: " + go.name);
                    return;
                }
                DestroyGameObject(go);
                go.transform.parentTransform?.children.Remove(go.transform);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of " + obj.name);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    EndBehaviour(mb, true);
                }
                c.engineOwner?.components.Remove(c);
                c.engineDestroyed = true;
            }
            else
            {
                obj.engineDestroyed = true;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.engineDestroyed || go.dying)
            {
                return;
            }
            go.dying = true;
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    EndBehaviour(mb, false);
                }
            }
            foreach (var child in go.transform.children.ToArray())
            {
                DestroyGameObject(child.engineOwner);
            }
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    EndBehaviour(mb, true);
                }
                c.engineDestroyed = true;
            }
            go.engineDestroyed = true;
        }

        static void EndBehaviour(MonoBehaviour mb, bool final)
        {
            if (mb.engineLive)
            {
                mb.engineLive = false;
                Call(mb, "OnDisable");
            }
            if (final && !mb.engineDestroyed)
            {
                Coroutines.Stop(mb, c => true);
                Invokes.Cancel(mb, null);
                if (mb.engineAwoken)
                {
                    Call(mb, "OnDestroy");
                }
                mb.engineDestroyed = true;
            }
        }

        // Single scene load: every root object not kept by DontDestroyOnLoad goes.
        internal static void UnloadScene()
        {
            foreach (var go in objects.ToArray())
            {
                if (!go.engineDestroyed && go.transform.parent == null && !go.keepOnLoad)
                {
                    DestroyNow(go);
                }
            }
        }
    }
}
