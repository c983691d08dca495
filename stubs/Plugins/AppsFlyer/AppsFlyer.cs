// Stand-in for the AppsFlyer attribution plugin: it keeps the key and app id it is given and reports nothing.
using UnityEngine;

public static class AppsFlyer
{
    public static string AppsFlyerKey { get; private set; }

    public static string AppId { get; private set; }

    public static void setAppsFlyerKey(string key)
    {
        AppsFlyerKey = key;
    }

    public static void setAppID(string appId)
    {
        AppId = appId;
        Debug.Log("[AppsFlyer] Tracking app " + appId);
    }
}
