using System;
using System.Collections.Generic;

/// <summary>
/// Named events between popups and the screens that opened them (e.g. "dateRefreshed" from the date
/// picker to the settings popup). An event exists while it has a listener; a broadcast with no
/// listener does nothing. Listeners of one event share its argument type.
/// </summary>
public class EventMessenger
{
    private static EventMessenger instance;

    private readonly Dictionary<string, Delegate> events = new Dictionary<string, Delegate>();

    public static EventMessenger Instance
    {
        get { return instance ?? (instance = new EventMessenger()); }
    }

    public bool IsEventExist(string eventName)
    {
        return events.ContainsKey(eventName);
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

    public void Broadcast(string eventName)
    {
        Delegate listeners;
        if (events.TryGetValue(eventName, out listeners))
        {
            ((Action)listeners)();
        }
    }

    public void Broadcast<T>(string eventName, T arg)
    {
        Delegate listeners;
        if (events.TryGetValue(eventName, out listeners))
        {
            ((Action<T>)listeners)(arg);
        }
    }

    private void Add(string eventName, Delegate listener)
    {
        Delegate listeners;
        events.TryGetValue(eventName, out listeners);
        events[eventName] = Delegate.Combine(listeners, listener);
    }

    private void Remove(string eventName, Delegate listener)
    {
        Delegate listeners;
        if (events.TryGetValue(eventName, out listeners))
        {
            listeners = Delegate.Remove(listeners, listener);
            if (listeners == null)
            {
                events.Remove(eventName);
            }
            else
            {
                events[eventName] = listeners;
            }
        }
    }
}
