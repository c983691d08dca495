// Stand-in for the iTween tweening plugin (the plugin is not rebuilt here): ValueTo only, with linear
// easing. The tween is a component on the target object that moves a number from "from" to "to"
// over "time" seconds and sends it each frame, as the type of "from", to the "onupdate" method of
// "onupdatetarget" (the target object when absent).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
    }

    private float from;
    private float to;
    private float time;
    private float elapsed;
    private Type valueType;
    private GameObject updateTarget;
    private string onUpdate;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.valueType = args["from"].GetType();
        tween.from = Convert.ToSingle(args["from"]);
        tween.to = Convert.ToSingle(args["to"]);
        tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.updateTarget = args["onupdatetarget"] as GameObject ?? target;
        tween.onUpdate = args["onupdate"] as string;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        if (onUpdate != null)
        {
            object value = valueType == typeof(int) ? (object)Mathf.RoundToInt(from + (to - from) * t) : from + (to - from) * t;
            updateTarget.SendMessage(onUpdate, value, SendMessageOptions.DontRequireReceiver);
        }
        if (t >= 1f)
        {
            Destroy(this);
        }
    }
}
