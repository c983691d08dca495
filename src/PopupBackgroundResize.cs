/*
 * Anchors this object's widget to the object named PopupPanel on start, updating the anchors only
 * once at start instead of every frame.
 */
using UnityEngine;

public class PopupBackgroundResize : MonoBehaviour
{
    private UIWidget widget;
    // Use this for initialization
    void Start()
    {
        widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.SetAnchor(GameObject.Find("PopupPanel"));
            widget.updateAnchors = UIRect.AnchorUpdate.OnStart;
        }
    }
}
