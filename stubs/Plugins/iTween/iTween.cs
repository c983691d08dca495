// Stand-in for the iTween animation plugin (not rebuilt here): ScaleTo tweens an object's local
// scale linearly over "time" seconds of the player clock, then sends "oncomplete" to the object.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private Vector3 from, to;
    private float time, elapsed;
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
        var tween = target.AddComponent<iTween>();
        tween.from = target.transform.localScale;
        tween.to = (Vector3)args["scale"];
        tween.time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
        tween.oncomplete = args["oncomplete"] as string;
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        transform.localScale = Vector3.Lerp(from, to, t);
        if (t >= 1f)
        {
            Destroy(this);
            if (!string.IsNullOrEmpty(oncomplete))
            {
                gameObject.SendMessage(oncomplete);
            }
        }
    }
}
