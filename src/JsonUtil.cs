using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Reads fields of server JSON without throwing: a missing, null or unreadable field gives the
/// default. Numbers in quotes ("12") and booleans as text ("true") are read too.
/// </summary>
public static class JsonUtil
{
    public static string GetString(JObject o, string key, string defaultValue = "")
    {
        JToken token = Find(o, key);
        if (token == null)
        {
            return defaultValue;
        }
        return token is JValue ? token.Value<string>() : token.ToString(Formatting.None);
    }

    // JSON integers are 64-bit, so this returns a long; callers cast where they keep an int.
    public static long GetInt(JObject o, string key, long defaultValue = 0L)
    {
        return GetLong(o, key, defaultValue);
    }

    public static long GetLong(JObject o, string key, long defaultValue = 0L)
    {
        return Read(o, key, defaultValue);
    }

    public static bool GetBool(JObject o, string key, bool defaultValue = false)
    {
        return Read(o, key, defaultValue);
    }

    // The nested object, or the default where the key is missing or holds no object.
    public static JObject GetJObject(JObject o, string key, JObject defaultValue = null)
    {
        return Find(o, key) as JObject ?? defaultValue;
    }

    /// <summary>
    /// The items of the array under key; an empty list where it is missing or not an array.
    /// </summary>
    public static List<T> JarrayToList<T>(JObject o, string key)
    {
        var array = Find(o, key) as JArray;
        return array != null ? array.ToObject<List<T>>() : new List<T>();
    }

    /// <summary>
    /// Reads a JSON text file from Resources (name without extension, e.g. "variables") into
    /// T. A missing file gives default(T).
    /// </summary>
    public static T DeserializeFromFile<T>(string path)
    {
        var asset = Resources.Load<TextAsset>(path);
        if (asset == null || string.IsNullOrEmpty(asset.text))
        {
            LogUtil.W(string.Format("[JsonUtil] No data file [{0}]", path));
            return default(T);
        }
        return JsonConvert.DeserializeObject<T>(asset.text);
    }

    private static JToken Find(JObject o, string key)
    {
        if (o == null || key == null)
        {
            return null;
        }
        JToken token;
        if (!o.TryGetValue(key, out token) || token == null || token.Type == JTokenType.Null)
        {
            return null;
        }
        return token;
    }

    private static T Read<T>(JObject o, string key, T defaultValue)
    {
        var token = Find(o, key) as JValue;
        if (token == null)
        {
            return defaultValue;
        }
        try
        {
            return token.Value<T>();
        }
        catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
        {
            return defaultValue;
        }
    }
}
