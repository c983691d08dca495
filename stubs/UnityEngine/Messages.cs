// Part of the Unity engine stand-in (not a Unity type): finding script methods by name (public or
// private, on the whole class chain, the most derived first), SendMessage/BroadcastMessage, and
// calling them so that an exception is logged and the loop goes on, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, int), MethodInfo> lifecycleCache = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<(Type, string), MethodInfo[]> candidateCache = new Dictionary<(Type, string), MethodInfo[]>();

        // The methods with that name and at most one parameter, from the most derived class having any.
        static MethodInfo[] Candidates(Type type, string name)
        {
            lock (candidateCache)
            {
                if (candidateCache.TryGetValue((type, name), out var found))
                {
                    return found;
                }
                var list = new List<MethodInfo>();
                for (var t = type; t != null && t != typeof(MonoBehaviour) && list.Count == 0; t = t.BaseType)
                {
                    foreach (var m in t.GetMethods(Flags))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters)
                        {
                            list.Add(m);
                        }
                    }
                }
                found = list.ToArray();
                candidateCache[(type, name)] = found;
                return found;
            }
        }

        internal static MethodInfo LifecycleMethod(Type type, string name, int parameters)
        {
            lock (lifecycleCache)
            {
                if (!lifecycleCache.TryGetValue((type, name, parameters), out var method))
                {
                    foreach (var m in Candidates(type, name))
                    {
                        if (m.GetParameters().Length == parameters)
                        {
                            method = m;
                        }
                    }
                    lifecycleCache[(type, name, parameters)] = method;
                }
                return method;
            }
        }

        // Prefers the overload that fits the argument (or its absence).
        internal static MethodInfo FindMethod(Type type, string name, bool hasArgument, object argument = null)
        {
            MethodInfo none = null, one = null;
            foreach (var m in Candidates(type, name))
            {
                var ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    none = none ?? m;
                }
                else if (one == null || (argument != null && ps[0].ParameterType.IsInstanceOfType(argument)))
                {
                    one = m;
                }
            }
            return hasArgument ? one ?? none : none ?? one;
        }

        internal static object Invoke(MethodInfo method, object target, object[] args)
        {
            try
            {
                return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        static object[] Arguments(MethodInfo method, object value, bool hasArgument)
        {
            var ps = method.GetParameters();
            if (ps.Length == 0)
            {
                return null;
            }
            var type = ps[0].ParameterType;
            if (!hasArgument || value == null)
            {
                return new[] { type.IsValueType ? Activator.CreateInstance(type) : null };
            }
            if (type.IsInstanceOfType(value))
            {
                return new[] { value };
            }
            return new[] { Convert.ChangeType(value, type) };
        }

        // Calls the method on every script of the object (awake ones while a scene wakes); returns how many received it.
        static int SendTo(GameObject go, string name, object value, bool hasArgument)
        {
            int received = 0;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.engineDestroyed || Engine.waking && !mb.engineAwoken)
                {
                    continue;
                }
                var method = FindMethod(mb.GetType(), name, hasArgument, value);
                if (method == null)
                {
                    continue;
                }
                received++;
                object[] args;
                try
                {
                    args = Arguments(method, value, hasArgument);
                }
                catch (Exception)
                {
                    Debug.LogError("SendMessage " + name + ": " + mb.GetType().Name + " cannot take a " + value.GetType().Name);
                    continue;
                }
                if (Invoke(method, mb, args) is IEnumerator routine && go.activeInHierarchy)
                {
                    Coroutines.Start(mb, routine, name);
                }
            }
            return received;
        }

        internal static void Send(GameObject go, string name, object value, bool hasArgument, SendMessageOptions options, bool broadcast)
        {
            int received = Deliver(go, name, value, hasArgument, broadcast);
            if (received == 0 && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver! (" + go.name + ")");
            }
        }

        static int Deliver(GameObject go, string name, object value, bool hasArgument, bool broadcast)
        {
            if (go.engineDestroyed || !go.activeInHierarchy)
            {
                return 0;
            }
            int received = SendTo(go, name, value, hasArgument);
            if (broadcast)
            {
                foreach (var child in go.transform.children.ToArray())
                {
                    received += Deliver(child.engineOwner, name, value, hasArgument, true);
                }
            }
            return received;
        }
    }
}
