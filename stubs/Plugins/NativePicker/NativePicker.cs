// Stand-in for the native picker plugin (the device's list and date pickers). A picker is logged and
// stays open until the host or a test picks (Pick, PickDate) or cancels (Cancel), which calls its callback.
using System;
using UnityEngine;

public class NativePicker
{
    private static readonly NativePicker instance = new NativePicker();

    private Action<long> onPick;
    private Action onCancel;

    public static NativePicker Instance
    {
        get { return instance; }
    }

    /// <summary>The list shown, or null for a date picker.</summary>
    public string[] Items { get; private set; }

    public bool IsOpen
    {
        get { return onPick != null; }
    }

    /// <summary>The picked item's index goes to onSelected; the extra add button, when given, picks -1.</summary>
    public void ShowSimplePicker(Rect rect, string[] items, int selectedItem, string title, string cancelButton, string okButton, string addButton, Action<long> onSelected, Action onCanceled)
    {
        Open(items, onSelected, onCanceled);
        Debug.Log(string.Format("[Picker] {0}: {1} (at {2}){3}", title, string.Join(" | ", items), selectedItem, addButton != null ? " [" + addButton + "]" : string.Empty));
    }

    /// <summary>The picked date goes to onSelected as seconds since 1970 (ConvertToDateTime reads it).</summary>
    public void ShowDatePicker(Rect rect, DateTime date, string cancelButton, string okButton, Action<long> onSelected, Action onCanceled)
    {
        Open(null, onSelected, onCanceled);
        Debug.Log("[Picker] date: " + date.ToString("dd.MM.yyyy"));
    }

    public void HidePicker()
    {
        onPick = null;
        onCancel = null;
    }

    public static DateTime DateTimeForDate(int year, int month, int day)
    {
        return new DateTime(year, month, day);
    }

    public static DateTime ConvertToDateTime(long value)
    {
        return DateTimeOffset.FromUnixTimeSeconds(value).UtcDateTime;
    }

    /// <summary>Not of the plugin: a person's choice of an item (-1: the add button).</summary>
    public void Pick(long index)
    {
        var callback = onPick;
        HidePicker();
        if (callback != null)
        {
            callback(index);
        }
    }

    /// <summary>Not of the plugin: a person's choice of a date.</summary>
    public void PickDate(DateTime date)
    {
        Pick(ToValue(date));
    }

    /// <summary>Not of the plugin: a person's tap on cancel.</summary>
    public void Cancel()
    {
        var callback = onCancel;
        HidePicker();
        if (callback != null)
        {
            callback();
        }
    }

    private void Open(string[] items, Action<long> onSelected, Action onCanceled)
    {
        Items = items;
        onPick = onSelected;
        onCancel = onCanceled;
    }

    private static long ToValue(DateTime date)
    {
        return new DateTimeOffset(date.Date, TimeSpan.Zero).ToUnixTimeSeconds();
    }
}
