// Stand-in for NGUI's TweenRotation: tweens transform.localRotation between two sets of Euler
// angles, `from` and `to`.
using UnityEngine;

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localRotation = Quaternion.Euler(Lerp(from, to, factor));
    }
}
