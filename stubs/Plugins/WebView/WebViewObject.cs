// Stand-in for the web-view plugin's WebViewObject: no page is drawn or run, so no page sends the game
// a message. It records the page it is asked to show and whether it is shown.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public string Url { get; private set; }

    public bool IsVisible { get; private set; }

    /// <summary>The callback would take the page's messages to the game.</summary>
    public void Init(string name, Action<string> cb)
    {
    }

    public void LoadURL(string url)
    {
        Url = url;
        Debug.Log("[WebView] Loading " + url);
    }

    public void SetVisibility(bool visible)
    {
        IsVisible = visible;
    }
}
