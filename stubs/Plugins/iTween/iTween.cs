// Stand-in for the iTween animation plugin (the plugin is not rebuilt here): ScaleTo and MoveTo tween an
// object's local scale or position to the values of their Hash over "time" seconds of the player clock,
// as a component on that object driven by the player loop; at the end "oncomplete" is sent to the object.
// ValueTo moves a number from "from" to "to" and sends it each frame, as the type of "from", to the
// "onupdate" method of "onupdatetarget" (the target object when absent).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeOutBounce
    }

    private bool scale;
    private Type valueType;
    private GameObject updateTarget;
    private string onUpdate;
    private Vector3 from, to;
    private float time, elapsed;
    private EaseType ease;
    private string oncomplete;

    /// <summary>
    /// The arguments as name, value, name, value...
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        var tween = Begin(target, args);
        tween.scale = true;
        tween.from = target.transform.localScale;
        tween.to = (Vector3)args["scale"];
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        var tween = Begin(target, args);
        tween.from = target.transform.position;
        tween.to = tween.from;
        if (args.ContainsKey("x")) tween.to.x = Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) tween.to.y = Convert.ToSingle(args["y"]);
        if (args.ContainsKey("z")) tween.to.z = Convert.ToSingle(args["z"]);
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        var tween = Begin(target, args);
        tween.valueType = args["from"].GetType();
        tween.from.x = Convert.ToSingle(args["from"]);
        tween.to.x = Convert.ToSingle(args["to"]);
        tween.updateTarget = args["onupdatetarget"] as GameObject ?? target;
        tween.onUpdate = args["onupdate"] as string;
    }

    private static iTween Begin(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
        tween.oncomplete = args["oncomplete"] as string;
        return tween;
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        var value = Vector3.Lerp(from, to, ease == EaseType.easeOutBounce ? Bounce(t) : t);
        if (valueType != null)
        {
            if (onUpdate != null)
            {
                updateTarget.SendMessage(onUpdate, valueType == typeof(int) ? (object)Mathf.RoundToInt(value.x) : value.x, SendMessageOptions.DontRequireReceiver);
            }
        }
        else if (scale)
        {
            transform.localScale = value;
        }
        else
        {
            transform.position = value;
        }
        if (t >= 1f)
        {
            Destroy(this);
            if (!string.IsNullOrEmpty(oncomplete))
            {
                gameObject.SendMessage(oncomplete);
            }
        }
    }

    // Falls to the end and bounces three times, each bounce smaller.
    private static float Bounce(float t)
    {
        const float k = 7.5625f;
        if (t < 1f / 2.75f) return k * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return k * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return k * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return k * t * t + 0.984375f;
    }
}
