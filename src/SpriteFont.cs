using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A label drawn with sprites: each character of the text shows the glyph at its place in
/// characters, one sprite renderer per character (children made as the text needs them).
/// </summary>
public class SpriteFont : MonoBehaviour
{
    // One of the character sets that SFConstants names; digits unless the scene sets another.
    [SerializeField]
    private string characters = SFConstants.fsArray[3];

    [SerializeField]
    private Sprite[] glyphs = new Sprite[0];

    [SerializeField]
    private float spacing = 1f;

    public string text = string.Empty;

    private readonly List<SpriteRenderer> renderers = new List<SpriteRenderer>();

    public void SetText(string value)
    {
        text = value ?? string.Empty;
        while (renderers.Count < text.Length)
        {
            var glyph = new GameObject("Glyph" + renderers.Count);
            glyph.transform.SetParent(transform);
            renderers.Add(glyph.AddComponent<SpriteRenderer>());
        }
        // Centred on this object; a character the font has no glyph for stays blank.
        for (int i = 0; i < renderers.Count; i++)
        {
            int index = i < text.Length ? characters.IndexOf(text[i]) : -1;
            renderers[i].sprite = index >= 0 && index < glyphs.Length ? glyphs[index] : null;
            renderers[i].enabled = i < text.Length;
            renderers[i].transform.localPosition = new Vector3((i - (text.Length - 1) / 2f) * spacing, 0f, 0f);
        }
    }
}
