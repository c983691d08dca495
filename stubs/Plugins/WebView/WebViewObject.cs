// Stand-in for the web view plugin (a web page shown over the game). The page is fetched over HTTP (the
// BestHTTP replacement, which honours http_proxy); there is no browser, so the loaded page's text is
// taken as what the page reports back. As the plugin does, the results go by message to the object
// named at Init: "onPageLoaded" and "onReceivedResponse" with that text, or "onReceivedError" with the
// URL when the page does not load.
using System;
using BestHTTP;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    private string target;

    public string Url { get; private set; }

    public bool IsVisible { get; private set; }

    public void Init(string name, Action<string> cb)
    {
        target = name;
    }

    public void LoadURL(string url)
    {
        Url = url;
        Debug.Log("[WebView] Loading " + url);
        new HTTPRequest(new Uri(url), HTTPMethods.Get, (request, response) =>
        {
            var receiver = GameObject.Find(target);
            if (receiver == null)
            {
                return;
            }
            if (response == null || response.StatusCode != 200)
            {
                receiver.SendMessage("onReceivedError", url, SendMessageOptions.DontRequireReceiver);
                return;
            }
            receiver.SendMessage("onPageLoaded", url, SendMessageOptions.DontRequireReceiver);
            receiver.SendMessage("onReceivedResponse", response.DataAsText, SendMessageOptions.DontRequireReceiver);
        }).Send();
    }

    public void SetVisibility(bool visible)
    {
        IsVisible = visible;
    }
}
