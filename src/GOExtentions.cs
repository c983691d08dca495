/*
 * Extension form of ExecuteOnTime.AddDelayedActionToObject, called directly on a GameObject.
 */
using System;
using UnityEngine;

public static class GOExtentions
{
    public static ExecuteOnTime AddDelayedActionToObject(this GameObject obj, TimeSpan time, EventHandler action)
    {
        return ExecuteOnTime.AddDelayedActionToObject(obj, time, action);
    }
}
