// Stand-in for NGUI's UIRect: the base of widgets and panels. Holds the four edge anchors; each
// anchored edge sits at a point between the target's two edges (relative) plus pixels (absolute).
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public enum AnchorUpdate
    {
        OnEnable,
        OnUpdate,
        OnStart,
    }

    [Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public AnchorPoint()
        {
        }

        public AnchorPoint(float relative)
        {
            this.relative = relative;
        }

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            // Math.Round rounds halves to even, so 2.5 gives 2 here; NGUI's AnchorPoint.Set rounds
            // halves up with Mathf.FloorToInt(absolute + 0.5f), which gives 3.
            this.absolute = (int)Math.Round(absolute);
        }

        public void Set(Transform target, float relative, float absolute)
        {
            this.target = target;
            Set(relative, absolute);
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint(0f);
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint(0f);
    public AnchorPoint topAnchor = new AnchorPoint(1f);
    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

    private bool anchorsPending;

    public GameObject cachedGameObject
    {
        get { return gameObject; }
    }

    public Transform cachedTransform
    {
        get { return transform; }
    }

    public abstract float alpha { get; set; }

    public bool isAnchored
    {
        get { return leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null; }
    }

    public void SetAnchor(GameObject go)
    {
        SetAnchor(go != null ? go.transform : null);
    }

    /// <summary>Stretches this rect over the target's (null removes the anchors).</summary>
    public void SetAnchor(Transform t)
    {
        leftAnchor.Set(t, 0f, 0f);
        rightAnchor.Set(t, 1f, 0f);
        bottomAnchor.Set(t, 0f, 0f);
        topAnchor.Set(t, 1f, 0f);
        // This stub defers the anchor update to the next Update through anchorsPending; NGUI's
        // SetAnchor updates the anchors at once.
        anchorsPending = true;
    }

    public void UpdateAnchors()
    {
        anchorsPending = false;
        if (isAnchored)
        {
            OnAnchor();
        }
    }

    /// <summary>
    /// This stub only updates the anchors; NGUI's version first calls ResetAnchors to look up the
    /// targets again.
    /// </summary>
    public void ResetAndUpdateAnchors()
    {
        UpdateAnchors();
    }

    /// <summary>Moves and sizes this rect to its anchored edges.</summary>
    protected virtual void OnAnchor()
    {
    }

    /// <summary>This rect's corners in its own local space.</summary>
    protected internal abstract void GetLocalRect(out Vector3 min, out Vector3 max);

    /// <summary>Edge of an anchor's target in the space of this rect's parent.</summary>
    protected float AnchorEdge(AnchorPoint anchor, bool horizontal, float current)
    {
        if (anchor.target == null)
        {
            return current;
        }
        Vector3 min = Vector3.zero;
        Vector3 max = Vector3.zero;
        UIRect rect = anchor.target.GetComponent<UIRect>();
        if (rect != null)
        {
            rect.GetLocalRect(out min, out max);
        }
        min = ToParentSpace(anchor.target.TransformPoint(min));
        max = ToParentSpace(anchor.target.TransformPoint(max));
        float from = horizontal ? min.x : min.y;
        float to = horizontal ? max.x : max.y;
        return from + (to - from) * anchor.relative + anchor.absolute;
    }

    private Vector3 ToParentSpace(Vector3 world)
    {
        Transform parent = transform.parent;
        return parent != null ? parent.InverseTransformPoint(world) : world;
    }

    protected virtual void OnEnable()
    {
        if (updateAnchors == AnchorUpdate.OnEnable)
        {
            UpdateAnchors();
        }
    }

    protected virtual void Start()
    {
        UpdateAnchors();
    }

    protected virtual void Update()
    {
        if (anchorsPending || updateAnchors == AnchorUpdate.OnUpdate)
        {
            UpdateAnchors();
        }
    }
}
