// Stand-in for NGUI's UIButton: a click target whose colours (the default taken from its widget)
// and 2D sprites are applied to the UIWidget / UI2DSprite on its object for the normal or
// disabled state. A click (the OnClick message) runs onClick while the button is enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public static UIButton current;

    public Color hover = Color.white;
    public Color disabledColor = Color.grey;
    public Sprite hoverSprite2D;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField] private Color mDefaultColor = Color.white;
    [SerializeField] private Sprite mNormalSprite2D;
    [SerializeField] private Sprite mDisabledSprite2D;
    private bool mEnabled = true;

    public Color defaultColor
    {
        get { return mDefaultColor; }
        set
        {
            mDefaultColor = value;
            ApplyState();
        }
    }

    public Sprite normalSprite2D
    {
        get { return mNormalSprite2D; }
        set
        {
            mNormalSprite2D = value;
            ApplyState();
        }
    }

    public Sprite disabledSprite2D
    {
        get { return mDisabledSprite2D; }
        set
        {
            mDisabledSprite2D = value;
            ApplyState();
        }
    }

    public bool isEnabled
    {
        get { return enabled && mEnabled; }
        set
        {
            mEnabled = value;
            ApplyState();
        }
    }

    private void Awake()
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            mDefaultColor = widget.color;
        }
    }

    private void OnClick()
    {
        if (isEnabled)
        {
            UIButton previous = current;
            current = this;
            EventDelegate.Execute(onClick);
            current = previous;
        }
    }

    private void ApplyState()
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.color = mEnabled ? mDefaultColor : disabledColor;
        }
        UI2DSprite sprite = widget as UI2DSprite;
        Sprite shown = mEnabled || mDisabledSprite2D == null ? mNormalSprite2D : mDisabledSprite2D;
        if (sprite != null && shown != null)
        {
            sprite.sprite2D = shown;
        }
    }
}
