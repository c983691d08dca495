// Stand-in for NGUI's EventDelegate: a callback held in the lists that widgets and tweens run
// (onChange, onClick, onFinished).
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    public Callback callback;

    public EventDelegate(Callback callback)
    {
        this.callback = callback;
    }

    public void Execute()
    {
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>Adds the callback unless the list already holds the same one.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null || callback == null)
        {
            return null;
        }
        foreach (EventDelegate del in list)
        {
            if (del != null && Equals(del.callback, callback))
            {
                return del;
            }
        }
        var added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }

    /// <summary>Replaces the list's contents with the one callback.</summary>
    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return null;
        }
        list.Clear();
        return Add(list, callback);
    }

    /// <summary>Runs every delegate of the list; ones added while it runs wait for the next time.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }
}
