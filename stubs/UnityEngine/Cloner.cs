// Part of the Unity engine stand-in (not a Unity type): Instantiate. A prefab the host registered in
// Resources is made by its builder; anything else is copied: the hierarchy (names, tags, layers,
// active state, placement, components of the same types), then the fields: on the project's
// scripts the ones Unity serializes (public or [SerializeField], not [NonSerialized]), on the
// stand-in's own types all writable ones. References into the copied hierarchy point to the
// copies; arrays and lists are new. Scripts wake once the whole instance is made.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (!Object.Alive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var sourceObject = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceObject == null)
            {
                var copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Engine.BeginDefer();
            try
            {
                var map = new Dictionary<Object, Object>();
                GameObject instance;
                if (sourceObject.builder != null)
                {
                    // A registered builder replaces copying entirely: no field of the prefab is
                    // copied, and a builder that returns null yields an empty object, whereas
                    // Unity instantiates by copying the prefab itself.
                    instance = sourceObject.builder() ?? new GameObject();
                }
                else
                {
                    instance = CloneTree(sourceObject, map);
                    CopyAllFields(map);
                }
                instance.name = sourceObject.name + "(Clone)";
                if (parent != null)
                {
                    instance.transform.SetParent(parent, worldStays);
                }
                else if (!sourceObject.isAsset)
                {
                    instance.transform.localPosition = sourceObject.transform.position;
                }
                if (position.HasValue)
                {
                    instance.transform.position = position.Value;
                    instance.transform.rotation = rotation.Value;
                }
                if (original is GameObject)
                {
                    return instance;
                }
                return map.TryGetValue(original, out var mapped) ? mapped : instance.GetComponent(original.GetType());
            }
            finally
            {
                Engine.EndDefer();
            }
        }


        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            go.activeSelfFlag = source.activeSelfFlag;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components.ToArray())
            {
                if (c is Transform || c.engineDestroyed)
                {
                    continue;
                }
                var copy = go.AddComponent(c.GetType());
                if (copy is Behaviour b)
                {
                    b.engineEnabled = ((Behaviour)c).engineEnabled;
                }
                map[c] = copy;
            }
            foreach (var child in source.transform.children.ToArray())
            {
                var childCopy = CloneTree(child.engineOwner, map);
                childCopy.transform.parentTransform = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }

        static void CopyAllFields(Dictionary<Object, Object> map)
        {
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            var engineAssembly = typeof(Object).Assembly;
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool ownType = t.Assembly == engineAssembly;
                foreach (var f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(IDictionary).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    if (!ownType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                    {
                        continue;
                    }
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out var mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                // Array.Clone is shallow, and the List<T> copy below only re-adds items, so
                // elements that are instances of a [Serializable] class stay shared with the
                // original; Unity gives the clone its own copies of them.
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    if (copy.GetValue(i) is Object item && map.TryGetValue(item, out var mappedItem))
                    {
                        copy.SetValue(mappedItem, i);
                    }
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    copy.Add(item is Object obj && map.TryGetValue(obj, out var mappedItem) ? mappedItem : item);
                }
                return copy;
            }
            // Any other reference, such as an instance of a [Serializable] class or a collection
            // that is not a List<T>, is shared between original and copy, unlike Unity, which
            // gives the clone its own copy of a serializable class field.
            return value;
        }
    }
}
