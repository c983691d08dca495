// Stand-in for the native dialogs plugin (the device's message and prompt boxes). A dialog is logged and
// stays open until the host or a test presses one of its buttons with Press, which calls the dialog's callback.
using System;
using UnityEngine;

public class NativeDialogs
{
    private static readonly NativeDialogs instance = new NativeDialogs();

    private Action<string, string> onPress;

    public static NativeDialogs Instance
    {
        get { return instance; }
    }

    public string Title { get; private set; }

    public string Message { get; private set; }

    public string[] Buttons { get; private set; }

    public bool IsOpen
    {
        get { return onPress != null; }
    }

    public void ShowMessageBox(string title, string message, string[] buttons, bool cancelable, Action<string> onClick)
    {
        Open(title, message, buttons, (value, button) => onClick(button));
    }

    public void ShowPromptMessageBox(string title, string message, string text, string[] buttons, bool cancelable, Action<string, string> onClick, string placeholder = "", bool numeric = false, bool singleLine = false)
    {
        Open(title, message, buttons, onClick);
    }

    public void ShowSecurePromptMessageBox(string title, string message, string text, string[] buttons, bool cancelable, Action<string, string> onClick)
    {
        Open(title, message, buttons, onClick);
    }

    /// <summary>Not of the plugin: what a person's tap on a button does (with the typed text for a prompt).</summary>
    public void Press(string button, string value = "")
    {
        var callback = onPress;
        onPress = null;
        if (callback != null)
        {
            callback(value, button);
        }
    }

    private void Open(string title, string message, string[] buttons, Action<string, string> callback)
    {
        Title = title;
        Message = message;
        Buttons = buttons;
        onPress = callback;
        Debug.Log(string.Format("[Dialog] {0}: {1} [{2}]", title, message, string.Join(" | ", buttons ?? new string[0])));
    }
}
