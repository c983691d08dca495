/*
 * IUnifiedContainer holds an interface-typed value. When the value is a UnityEngine.Object it is
 * mirrored into the base class's ObjectField, and the value is cast back from that field on
 * demand. IUnifiedContainers exposes a list of such containers as an IList of the interface type.
 * It fetches the list through a delegate on every call, unwraps Result on reads and wraps values
 * in new containers on writes. Null containers read as null.
 */
using Assets.IUnified;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public abstract class IUnifiedContainer<TResult> : IUnifiedContainerBase.IUnifiedContainerBase where TResult : class
{
    /// <summary>
    /// When nothing is cached, the getter casts ObjectField to TResult and caches the result. A
    /// value that isn't a UnityEngine.Object leaves ObjectField null.
    /// </summary>
    public TResult Result
    {
        get => _result
               ?? (_result = ObjectField as TResult);
        set
        {
            _result = value;
            ObjectField = _result as UnityEngine.Object;
        }
    }

    /// <summary>
    /// Fills ObjectField from the cached result when the field is empty.
    /// </summary>
    public UnityEngine.Object Object
    {
        get => ObjectField != null
            ? ObjectField
            : ObjectField = _result as UnityEngine.Object;
    }

    private TResult _result;
}

public class IUnifiedContainers<TContainer, TInterface> : IList<TInterface>
    where TContainer : IUnifiedContainer<TInterface>, new()
    where TInterface : class
{
    /// <summary>
    /// Called on every member, so any replacement or change of the underlying list is seen at once.
    /// </summary>
    private readonly Func<IList<TContainer>> _getList;

    public IUnifiedContainers(Func<IList<TContainer>> getList)
    {
        _getList = getList;
    }

    public int Count => _getList().Count;

    public bool IsReadOnly => _getList().IsReadOnly;

    public IEnumerator<TInterface> GetEnumerator()
    {
        return _getList()
            .Select(c => c == null ? null : c.Result).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void Add(TInterface item)
    {
        var list = _getList();
        // Every add creates a new container, even for an item that is already present.
        var container = new TContainer {Result = item};
        list.Add(container);

    }
    public void Clear()
    {
        _getList().Clear();
    }

    public bool Contains(TInterface item)
    {
        return IndexOf(_getList(), item) >= 0;
    }

    /// <summary>
    /// Throws from Array.Copy if the target is too short from arrayIndex on.
    /// </summary>
    public void CopyTo(TInterface[] array, int arrayIndex)
    {
        var list = _getList()
            .Select(c => c == null ? null : c.Result).ToList();
        Array.Copy(list.ToArray(), 0, array, arrayIndex, list.Count);

    }

    public bool Remove(TInterface item)
    {
        var list = _getList();
        var index = IndexOf(list, item);
        if (index < 0)
        {
            return false;
        }
        // Removes only the first match.
        list.RemoveAt(index);

        return true;

    }

    public int IndexOf(TInterface item)
    {
        return IndexOf(_getList(), item);
    }

    public void Insert(int index, TInterface item)
    {
        _getList().Insert(index, new TContainer {Result = item});
    }

    public void RemoveAt(int index)
    {
        _getList().RemoveAt(index);
    }

    public TInterface this[int index]
    {
        get
        {
            var container = _getList()[index];
            return container == null ? null : container.Result;
        }
        set
        {
            // Replaces the container rather than updating the existing one's Result.
            _getList()[index] = new TContainer {Result = value};
        }
    }

    /// <summary>
    /// For classes, == on a class-constrained generic compares references. A null item matches a
    /// null container or a null Result, so [c(a), null, c(b)] gives 1 for null.
    /// </summary>
    private static int IndexOf(IList<TContainer> list, TInterface item)
    {
        return list.FirstIndexWhere(c =>
        {
            if (item == null)
            {
                return c == null || c.Result == null;
            }
            return c != null && c.Result == item;
        });
    }
}
