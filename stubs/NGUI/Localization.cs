// Stand-in for NGUI's Localization: the current language and text lookup by key. No text is
// shipped, so Get gives the key back unless a `key=value` table was loaded with Load.
using System.Collections.Generic;

public static class Localization
{
    private static readonly Dictionary<string, string> texts = new Dictionary<string, string>();
    private static string currentLanguage = "English";

    public static string[] knownLanguages = { "English", "Russian" };

    public static string language
    {
        get { return currentLanguage; }
        set
        {
            if (!string.IsNullOrEmpty(value) && value != currentLanguage)
            {
                currentLanguage = value;
                texts.Clear();
                UILocalize.RelocalizeAll();
            }
        }
    }

    /// <summary>Loads `key=value` lines for the current language (not used by the game itself).</summary>
    public static void Load(string content)
    {
        texts.Clear();
        foreach (string line in content.Split('\n'))
        {
            int eq = line.IndexOf('=');
            if (eq > 0)
            {
                texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).TrimEnd('\r');
            }
        }
        UILocalize.RelocalizeAll();
    }

    public static string Get(string key)
    {
        string value;
        if (key != null && texts.TryGetValue(key, out value))
        {
            return value;
        }
        return key;
    }
}
