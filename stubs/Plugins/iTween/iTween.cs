// Stand-in for the iTween animation plugin (the plugin is not rebuilt here): MoveTo eases an object's
// position to the "x"/"y"/"z" of its Hash over "time" seconds, as a component on that object driven
// by the player loop.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeOutBounce
    }

    private Vector3 from;
    private Vector3 to;
    private float duration;
    private float elapsed;
    private EaseType ease;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.from = target.transform.position;
        tween.to = tween.from;
        if (args.ContainsKey("x")) tween.to.x = (float)args["x"];
        if (args.ContainsKey("y")) tween.to.y = (float)args["y"];
        if (args.ContainsKey("z")) tween.to.z = (float)args["z"];
        tween.duration = args.ContainsKey("time") ? (float)args["time"] : 1f;
        tween.ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
        transform.position = Vector3.Lerp(from, to, ease == EaseType.easeOutBounce ? Bounce(t) : t);
        if (t >= 1f)
        {
            Destroy(this);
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
