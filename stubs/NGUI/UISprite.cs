// Stand-in for NGUI's UISprite: a widget showing the atlas sprite named spriteName.
public class UISprite : UIWidget
{
    public string spriteName;
}
