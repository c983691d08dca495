// Stand-in for NGUI's UIPanel: the area widgets are drawn in, with an optional clipping whose
// view is shifted by clipOffset (SpringPanel moves both). Without clipping it covers the screen.
using UnityEngine;

public class UIPanel : UIRect
{
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    public Vector2 clipOffset;

    [SerializeField] private float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = value; }
    }

    protected internal override void GetLocalRect(out Vector3 min, out Vector3 max)
    {
        float w = Screen.width * 0.5f;
        float h = Screen.height * 0.5f;
        min = new Vector3(clipOffset.x - w, clipOffset.y - h, 0f);
        max = new Vector3(clipOffset.x + w, clipOffset.y + h, 0f);
    }
}
