// Stand-in for NGUI's TweenScale: tweens transform.localScale from `from` to `to`.
using UnityEngine;

public class TweenScale : UITweener
{
    public Vector3 from = new Vector3(1f, 1f, 1f);
    public Vector3 to = new Vector3(1f, 1f, 1f);

    protected override void OnUpdate(float factor)
    {
        transform.localScale = Lerp(from, to, factor);
    }

    /// <summary>Tweens go's local scale from what it is now to scale.</summary>
    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = Begin<TweenScale>(go, duration, 0f);
        tween.from = go.transform.localScale;
        tween.to = scale;
        return tween;
    }
}
