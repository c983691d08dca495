/*
 * Places a line-score frame and text at a target's world position, raised 0.5 units on the local y
 * axis.
 */
using UnityEngine;

public class LineScore : MonoBehaviour
{
    [SerializeField]
    private UI2DSprite frameRenderer;

    [SerializeField]
    private UILabel label;

    public void Set(Sprite frame, string text, Transform target)
    {
        transform.position = target.position;
        var localPosition = transform.localPosition;
        // The offset is applied in local space after matching the world position, so it follows
        // the parent's scale.
        localPosition.y += 0.5f;
        transform.localPosition = localPosition;

        label.text = text;
        frameRenderer.sprite2D = frame;
    }
}
