// Stand-in for NGUI's TweenAlpha: tweens the alpha of the UIRect (widget or panel) on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    private UIRect target
    {
        get { return GetComponent<UIRect>(); }
    }

    protected override void OnUpdate(float factor)
    {
        UIRect rect = target;
        if (rect != null)
        {
            rect.alpha = from + (to - from) * factor;
        }
    }

    /// <summary>Tweens the alpha of go's widget from what it is now to alpha, after delay seconds.</summary>
    public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay = 0f)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go, duration, delay);
        UIRect rect = tween.target;
        tween.from = rect != null ? rect.alpha : 1f;
        tween.to = alpha;
        return tween;
    }
}
