// Stand-in for NGUI's UIScrollView: a dragged panel; movement says which axes it may move along.
// A UICenterOnChild below it registers itself as centerOnChild.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
    }

    public Movement movement = Movement.Horizontal;
    public UICenterOnChild centerOnChild;

    public bool canMoveHorizontally
    {
        get { return movement != Movement.Vertical; }
    }

    public bool canMoveVertically
    {
        get { return movement != Movement.Horizontal; }
    }
}
