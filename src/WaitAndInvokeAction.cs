using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Coroutine bodies that run an action after a delay; the caller starts them on a MonoBehaviour.
/// </summary>
public class WaitAndInvokeAction
{
    private static WaitAndInvokeAction _instance;

    public static WaitAndInvokeAction Instance
    {
        get { return _instance ?? (_instance = new WaitAndInvokeAction()); }
    }

    public IEnumerator WaitAndInvoke(Action action, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
