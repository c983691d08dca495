// Stand-in for NGUI's NGUITools: helpers to add, find and destroy objects in the hierarchy.
using UnityEngine;

public static class NGUITools
{
    /// <summary>A new empty child of parent, at its origin.</summary>
    public static GameObject AddChild(GameObject parent)
    {
        var go = new GameObject("GameObject");
        Attach(parent, go);
        return go;
    }

    /// <summary>A copy of prefab under parent; Instantiate names it "<prefab>(Clone)".</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        if (prefab == null)
        {
            return null;
        }
        var go = (GameObject)Object.Instantiate(prefab);
        Attach(parent, go);
        return go;
    }

    private static void Attach(GameObject parent, GameObject go)
    {
        if (parent == null)
        {
            return;
        }
        Transform t = go.transform;
        t.SetParent(parent.transform, false);
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    /// <summary>Destroys obj; a GameObject leaves its parent at once, so the parent no longer counts it.</summary>
    public static void Destroy(Object obj)
    {
        if (obj == null)
        {
            return;
        }
        var go = obj as GameObject;
        if (go != null)
        {
            go.transform.SetParent(null, false);
        }
        Object.Destroy(obj);
    }

    public static void DestroyChildren(this Transform t)
    {
        while (t.childCount > 0)
        {
            Destroy(t.GetChild(0).gameObject);
        }
    }

    /// <summary>The T on go or on its nearest ancestor that has one.</summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go == null ? null : FindInParents<T>(go.transform);
    }

    public static T FindInParents<T>(Transform t) where T : Component
    {
        for (; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }
}
