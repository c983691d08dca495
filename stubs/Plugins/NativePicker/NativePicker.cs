// Stand-in for the native picker plugin (the device's wheel of choices). A picker is logged and stays
// open until the host or a test chooses an item with Pick (-1 is the picker's extra button) or closes
// it with Cancel, which calls the picker's callback.
using System;
using UnityEngine;

public class NativePicker
{
    private static readonly NativePicker instance = new NativePicker();

    private Action<long> onSelect;

    private Action onCancel;

    public static NativePicker Instance
    {
        get { return instance; }
    }

    public string[] Items { get; private set; }

    public bool IsOpen
    {
        get { return onSelect != null; }
    }

    public void ShowSimplePicker(Rect rect, string[] items, int selectedItem, string title, string cancelButton, string okButton, string addButton, Action<long> onSelect, Action onCancel)
    {
        Items = items;
        this.onSelect = onSelect;
        this.onCancel = onCancel;
        Debug.Log(string.Format("[Picker] {0}: {1} (at {2}) [{3}]", title, string.Join(" | ", items), selectedItem,
            string.Join(" | ", new[] { cancelButton, okButton, addButton }).TrimEnd(' ', '|')));
    }

    /// <summary>Not of the plugin: a person's choice of the item at index (-1: the extra button).</summary>
    public void Pick(long index)
    {
        var callback = onSelect;
        Close();
        if (callback != null)
        {
            callback(index);
        }
    }

    /// <summary>Not of the plugin: a person's tap on the cancel button.</summary>
    public void Cancel()
    {
        var callback = onCancel;
        Close();
        if (callback != null)
        {
            callback();
        }
    }

    private void Close()
    {
        onSelect = null;
        onCancel = null;
    }
}
