// Stand-in for NGUI's NGUIText: text layout helpers. WrapText is a plain word wrap by character
// count (no font metrics here); a word longer than a line is split.
using System.Text;

public static class NGUIText
{
    /// <summary>Characters that fit on one line.</summary>
    public static int charactersPerLine = 30;

    /// <summary>Lines allowed; 0 means no limit.</summary>
    public static int maxLines = 0;

    /// <summary>Wraps text into lines; false when it had to be cut to maxLines.</summary>
    public static bool WrapText(string text, out string finalText)
    {
        finalText = string.Empty;
        if (string.IsNullOrEmpty(text))
        {
            return true;
        }
        int width = charactersPerLine > 0 ? charactersPerLine : int.MaxValue;
        var result = new StringBuilder();
        var line = new StringBuilder();
        int lines = 1;
        bool fits = true;
        foreach (string word in text.Replace("\r", string.Empty).Split(' '))
        {
            string rest = word;
            while (fits)
            {
                int room = line.Length == 0 ? width : width - line.Length - 1;
                int newline = rest.IndexOf('\n');
                string part = newline >= 0 ? rest.Substring(0, newline) : rest;
                if (part.Length <= room)
                {
                    if (line.Length > 0)
                    {
                        line.Append(' ');
                    }
                    line.Append(part);
                    if (newline < 0)
                    {
                        break;
                    }
                    rest = rest.Substring(newline + 1);
                }
                else if (line.Length == 0)
                {
                    line.Append(part, 0, width);
                    rest = rest.Substring(width);
                }
                fits = NewLine(result, line, ref lines);
            }
        }
        result.Append(line);
        finalText = result.ToString();
        return fits;
    }

    private static bool NewLine(StringBuilder result, StringBuilder line, ref int lines)
    {
        if (maxLines > 0 && lines >= maxLines)
        {
            return false;
        }
        result.Append(line).Append('\n');
        line.Clear();
        lines++;
        return true;
    }
}
