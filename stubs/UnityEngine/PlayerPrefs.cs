// Stand-in for UnityEngine's PlayerPrefs (the engine is not rebuilt here): typed values kept as JSON
// in playerprefs.txt in the working folder, read on first use and written on each change and Save,
// so a second start sees what the first saved.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal sealed class Entry
        {
            public string Type { get; set; }
            public string Value { get; set; }
        }

        static readonly object sync = new object();
        static Dictionary<string, Entry> values;
        static string path;

        static Dictionary<string, Entry> Values
        {
            get
            {
                if (values == null)
                {
                    path = Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.txt");
                    values = File.Exists(path)
                        ? JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(path)) ?? new Dictionary<string, Entry>()
                        : new Dictionary<string, Entry>();
                }
                return values;
            }
        }

        static string Get(string key, string type)
        {
            lock (sync)
            {
                return Values.TryGetValue(key, out var e) && e.Type == type ? e.Value : null;
            }
        }

        static void Set(string key, string type, string value)
        {
            lock (sync)
            {
                Values[key] = new Entry { Type = type, Value = value };
                // The whole file is rewritten on every change, unlike Unity, which writes
                // preferences to disk on Save or when the application quits.
                Write();
            }
        }

        static void Write()
        {
            File.WriteAllText(path, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            var v = Get(key, "int");
            return v == null ? defaultValue : int.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            var v = Get(key, "float");
            return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, "string") ?? defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, "int", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, "float", value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        }

        public static void SetString(string key, string value)
        {
            Set(key, "string", value ?? "");
        }

        public static bool HasKey(string key)
        {
            lock (sync)
            {
                return Values.ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (sync)
            {
                if (Values.Remove(key))
                {
                    Write();
                }
            }
        }

        public static void DeleteAll()
        {
            lock (sync)
            {
                Values.Clear();
                Write();
            }
        }

        public static void Save()
        {
            lock (sync)
            {
                Write();
            }
        }
    }
}
