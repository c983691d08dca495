using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;
using UnitySlot;

/// <summary>
/// The game's saved settings, kept in PlayerPrefs. Every Add is saved at once.
/// PlayerPrefs holds ints, floats and strings only, so a bool is kept as 1 or 0, a long as its
/// digits, a list as a JSON array and any other object as JSON with its type name.
/// </summary>
public static class GamePrefs
{
    // Objects are read back only as types of the game itself.
    private static readonly JsonSerializerSettings ObjectSettings = new JsonSerializerSettings
    {
        TypeNameHandling = TypeNameHandling.Auto,
        SerializationBinder = new GameTypesBinder()
    };

    #region Add

    // A null string removes the key, so the getter gives its default again.
    public static void Add(string key, string value)
    {
        if (value == null)
        {
            PlayerPrefs.DeleteKey(key);
        }
        else
        {
            PlayerPrefs.SetString(key, value);
        }
        PlayerPrefs.Save();
    }

    public static void Add(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    public static void Add(string key, long value)
    {
        Add(key, value.ToString(CultureInfo.InvariantCulture));
    }

    public static void Add(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
        PlayerPrefs.Save();
    }

    // A double (the offline balance) is read back with GetInt, so it is kept as a whole number.
    public static void Add(string key, double value)
    {
        Add(key, (int)Math.Round(value));
    }

    public static void Add(string key, bool value)
    {
        Add(key, value ? 1 : 0);
    }

    // Bonus names already shown (see GetShowedBonuses).
    public static void Add(string key, List<string> value)
    {
        Add(key, JsonConvert.SerializeObject(value ?? new List<string>()));
    }

    // The slots of the game hall (see GetSlotList).
    public static void Add(string key, List<SlotInfo> value)
    {
        Add(key, JsonConvert.SerializeObject(value ?? new List<SlotInfo>()));
    }

    // Any other object, e.g. a slot's SlotStateInfo; read back with Get.
    public static void Add(string key, object value)
    {
        if (value == null)
        {
            Add(key, (string) null);
            return;
        }
        Add(key, JsonConvert.SerializeObject(value, typeof(object), ObjectSettings));
    }

    #endregion

    #region Get

    public static string GetString(string key, string defaultValue = "")
    {
        return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key, defaultValue) : defaultValue;
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key, defaultValue) : defaultValue;
    }

    public static long GetLong(string key, long defaultValue = 0L)
    {
        long value;
        return long.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value)
            ? value
            : defaultValue;
    }

    public static float GetFloat(string key, float defaultValue = 0f)
    {
        return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetFloat(key, defaultValue) : defaultValue;
    }

    public static bool GetBool(string key, bool defaultValue = false)
    {
        return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0 : defaultValue;
    }

    /// <summary>
    /// The object saved by Add(key, object), or the default where there is none or it cannot be
    /// read.
    /// </summary>
    public static object Get(string key, object defaultValue)
    {
        string json = GetString(key, null);
        if (string.IsNullOrEmpty(json))
        {
            return defaultValue;
        }
        try
        {
            return JsonConvert.DeserializeObject(json, typeof(object), ObjectSettings) ?? defaultValue;
        }
        catch (JsonException e)
        {
            LogUtil.W(string.Format("[GamePrefs] Cannot read [{0}]: {1}", key, e.Message));
            return defaultValue;
        }
    }

    /// <summary>
    /// The bonus names saved by Add(key, List&lt;string&gt;); an empty list where none are saved.
    /// </summary>
    public static List<string> GetShowedBonuses(string key)
    {
        var result = new List<string>();
        foreach (JToken token in ReadArray(key))
        {
            if (token.Type != JTokenType.Null)
            {
                result.Add(token.ToString());
            }
        }
        return result;
    }

    /// <summary>
    /// The slots saved by Add(key, List&lt;SlotInfo&gt;), each read back through
    /// SlotInfo(JObject); an empty list where none are saved.
    /// </summary>
    public static List<SlotInfo> GetSlotList(string key)
    {
        var result = new List<SlotInfo>();
        foreach (JToken token in ReadArray(key))
        {
            var item = token as JObject;
            if (item != null)
            {
                result.Add(new SlotInfo(item));
            }
        }
        return result;
    }

    #endregion

    private static JArray ReadArray(string key)
    {
        string json = GetString(key, null);
        if (string.IsNullOrEmpty(json))
        {
            return new JArray();
        }
        try
        {
            return JToken.Parse(json) as JArray ?? new JArray();
        }
        catch (JsonException e)
        {
            LogUtil.W(string.Format("[GamePrefs] Cannot read [{0}]: {1}", key, e.Message));
            return new JArray();
        }
    }

    // Resolves saved type names only within the game's own library.
    private sealed class GameTypesBinder : DefaultSerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = typeof(GamePrefs).Assembly.GetType(typeName);
            if (type == null)
            {
                throw new JsonSerializationException(string.Format("Type [{0}] is not a game type.", typeName));
            }
            return type;
        }
    }
}
