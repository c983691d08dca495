// Stand-in for NGUI's UILabel: a text widget. The text is kept, not rendered, so no font size is
// ever shrunk to fit and finalFontSize stays fontSize.
public class UILabel : UIWidget
{
    private string mText = string.Empty;

    public int fontSize = 16;
    public int maxLineCount;
    public bool overflowEllipsis;

    public string text
    {
        get { return mText; }
        set { mText = value ?? string.Empty; }
    }

    public int finalFontSize
    {
        get { return fontSize; }
    }
}
