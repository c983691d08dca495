// Stand-in for NGUI's UITweener: the base of the tweens. Each Update moves tweenFactor by
// Time.deltaTime / duration (after an optional delay) and applies it. On reaching the end the
// tween disables itself and runs its onFinished delegates once; they are then dropped, so a
// tween started again by Begin gets the ones added after that call.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public static UITweener current;

    public float duration = 1f;
    public float delay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float factor;
    private int direction = 1;
    private float delayLeft;

    public float tweenFactor
    {
        get { return factor; }
        set { factor = Math.Clamp(value, 0f, 1f); }
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    public void Play(bool forward)
    {
        direction = forward ? 1 : -1;
        enabled = true;
    }

    /// <summary>Goes back to the start of the current direction, waiting out the delay again.</summary>
    public void ResetToBeginning()
    {
        factor = direction > 0 ? 0f : 1f;
        delayLeft = delay;
        OnUpdate(factor);
    }

    public void SetOnFinished(EventDelegate.Callback callback)
    {
        EventDelegate.Set(onFinished, callback);
    }

    public void AddOnFinished(EventDelegate.Callback callback)
    {
        EventDelegate.Add(onFinished, callback);
    }

    /// <summary>Applies the tween at factor 0..1.</summary>
    protected abstract void OnUpdate(float factor);

    protected virtual void Update()
    {
        float dt = Time.deltaTime;
        if (delayLeft > 0f)
        {
            delayLeft -= dt;
            if (delayLeft > 0f)
            {
                return;
            }
            dt = -delayLeft;
            delayLeft = 0f;
        }
        float step = duration > 0f ? dt / duration : 1f;
        factor = Math.Clamp(factor + step * direction, 0f, 1f);
        OnUpdate(factor);
        if (direction > 0 ? factor >= 1f : factor <= 0f)
        {
            Finish();
        }
    }

    private void Finish()
    {
        enabled = false;
        List<EventDelegate> finished = onFinished;
        onFinished = new List<EventDelegate>();
        UITweener previous = current;
        current = this;
        EventDelegate.Execute(finished);
        current = previous;
    }

    /// <summary>Gets or adds the tween on go and restarts it forward from factor 0.</summary>
    protected static T Begin<T>(GameObject go, float duration, float delay) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null)
        {
            tween = go.AddComponent<T>();
        }
        tween.duration = duration;
        tween.delay = delay;
        tween.delayLeft = delay;
        tween.factor = 0f;
        tween.direction = 1;
        tween.enabled = true;
        return tween;
    }

    protected static Vector3 Lerp(Vector3 from, Vector3 to, float t)
    {
        return new Vector3(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z + (to.z - from.z) * t);
    }
}
