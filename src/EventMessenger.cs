using System;
using System.Collections.Generic;

/// <summary>
/// Named events between screens that do not hold each other: listeners are added and removed by
/// event name, and Broadcast calls every listener of that name, with no argument or with one.
/// </summary>
public class EventMessenger
{
    private static EventMessenger _instance;

    private readonly Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();

    public static EventMessenger Instance
    {
        get { return _instance ?? (_instance = new EventMessenger()); }
    }

    public void AddListener(string eventName, Action listener)
    {
        Add(eventName, listener);
    }

    public void AddListener<T>(string eventName, Action<T> listener)
    {
        Add(eventName, listener);
    }

    public void RemoveListener(string eventName, Action listener)
    {
        Remove(eventName, listener);
    }

    public void RemoveListener<T>(string eventName, Action<T> listener)
    {
        Remove(eventName, listener);
    }

    /// <summary>
    /// Whether the event has a listener now.
    /// </summary>
    public bool IsEventExist(string eventName)
    {
        return listeners.ContainsKey(eventName);
    }

    public void Broadcast(string eventName)
    {
        Delegate listener;
        if (listeners.TryGetValue(eventName, out listener))
        {
            ((Action)listener)();
        }
    }

    public void Broadcast<T>(string eventName, T arg)
    {
        Delegate listener;
        if (listeners.TryGetValue(eventName, out listener))
        {
            ((Action<T>)listener)(arg);
        }
    }

    private void Add(string eventName, Delegate listener)
    {
        Delegate current;
        listeners.TryGetValue(eventName, out current);
        listeners[eventName] = Delegate.Combine(current, listener);
    }

    private void Remove(string eventName, Delegate listener)
    {
        Delegate current;
        if (listeners.TryGetValue(eventName, out current))
        {
            current = Delegate.Remove(current, listener);
            if (current == null)
            {
                listeners.Remove(eventName);
            }
            else
            {
                listeners[eventName] = current;
            }
        }
    }
}
