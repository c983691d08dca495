// Stand-in for NGUI's UIWidget: a rectangle of width x height centred on its transform, with a
// colour (alpha in color.a) and a draw depth. Nothing is drawn.
using System;
using UnityEngine;

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;

    public override float alpha
    {
        get { return color.a; }
        set
        {
            Color c = color;
            c.a = value;
            color = c;
        }
    }

    /// <summary>Enabled, in an active object and not fully transparent.</summary>
    public bool isVisible
    {
        get { return enabled && gameObject.activeInHierarchy && color.a > 0.001f; }
    }

    protected internal override void GetLocalRect(out Vector3 min, out Vector3 max)
    {
        min = new Vector3(-width * 0.5f, -height * 0.5f, 0f);
        max = new Vector3(width * 0.5f, height * 0.5f, 0f);
    }

    protected override void OnAnchor()
    {
        Vector3 pos = transform.localPosition;
        float left = AnchorEdge(leftAnchor, true, pos.x - width * 0.5f);
        float right = AnchorEdge(rightAnchor, true, pos.x + width * 0.5f);
        float bottom = AnchorEdge(bottomAnchor, false, pos.y - height * 0.5f);
        float top = AnchorEdge(topAnchor, false, pos.y + height * 0.5f);
        width = Math.Max(0, (int)Math.Round(right - left));
        height = Math.Max(0, (int)Math.Round(top - bottom));
        transform.localPosition = new Vector3((left + right) * 0.5f, (bottom + top) * 0.5f, pos.z);
    }
}
