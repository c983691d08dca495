// Part of the Unity engine stand-in (not a Unity type): Invoke/InvokeRepeating on the Time.time clock.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Invokes
    {
        sealed class Entry
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal float rate;
            internal bool cancelled;
        }

        static readonly List<Entry> entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string method, float delay, float rate)
        {
            if (!owner.engineDestroyed)
            {
                entries.Add(new Entry { owner = owner, method = method, due = Time.now + delay, rate = rate });
            }
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            foreach (var e in entries.ToArray())
            {
                if (e.owner == (object)owner && (method == null || e.method == method))
                {
                    e.cancelled = true;
                    entries.Remove(e);
                }
            }
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return entries.Exists(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        internal static void Run()
        {
            foreach (var e in entries.ToArray())
            {
                if (e.cancelled || e.owner.engineDestroyed || Time.now + Time.Epsilon < e.due)
                {
                    continue;
                }
                if (e.rate > 0f)
                {
                    e.due += e.rate;
                }
                else
                {
                    entries.Remove(e);
                }
                var m = Messages.LifecycleMethod(e.owner.GetType(), e.method, 0);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                    continue;
                }
                Messages.Invoke(m, e.owner, null);
            }
        }

        internal static void Reset()
        {
            entries.Clear();
        }
    }
}
