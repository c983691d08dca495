using System;
using UnityEngine;

/// <summary>
/// The game's log. D, I and W write through Debug.Log / Debug.LogWarning, E through
/// Debug.LogError. With a sender the line starts with the sender's type name in brackets,
/// e.g. "[PopupManager] Popup [Shop] was opened.".
/// </summary>
public static class LogUtil
{
    public static void D(string message)
    {
        Debug.Log(message);
    }

    public static void D(object sender, string message)
    {
        Debug.Log(Prefix(sender, message));
    }

    public static void I(string message)
    {
        Debug.Log(message);
    }

    public static void I(object sender, string message)
    {
        Debug.Log(Prefix(sender, message));
    }

    public static void W(string message)
    {
        Debug.LogWarning(message);
    }

    public static void W(object sender, string message)
    {
        Debug.LogWarning(Prefix(sender, message));
    }

    public static void E(string message)
    {
        Debug.LogError(message);
    }

    public static void E(object sender, string message)
    {
        Debug.LogError(Prefix(sender, message));
    }

    // The context is the object the message is about (Unity highlights it in the editor).
    public static void E(object sender, string message, UnityEngine.Object context)
    {
        Debug.LogError(Prefix(sender, message), context);
    }

    // An exception is logged whole: type, message and stack trace.
    public static void E(Exception e)
    {
        Debug.LogError(e != null ? e.ToString() : "null");
    }

    // A null sender (e.g. a manager not created yet) leaves the message as it is.
    private static string Prefix(object sender, string message)
    {
        if (sender == null)
        {
            return message;
        }
        return "[" + sender.GetType().Name + "] " + message;
    }
}
