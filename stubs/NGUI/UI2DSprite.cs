// Stand-in for NGUI's UI2DSprite: a widget showing a Unity Sprite.
using UnityEngine;

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;

    /// <summary>Sizes the widget to the sprite's pixels.</summary>
    public void MakePixelPerfect()
    {
        if (sprite2D != null)
        {
            width = (int)sprite2D.rect.width;
            height = (int)sprite2D.rect.height;
        }
    }
}
