// Stand-in for Unity's PlayerPrefs: kept in memory, and in the file at Path (set by the host), read on first use and written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string path;
        static bool loaded;

        /// <summary>The prefs file; null keeps them in memory only.</summary>
        public static string Path
        {
            get { return path; }
            set
            {
                path = value;
                loaded = false;
            }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (!loaded && path != null)
                {
                    values.Clear();
                    if (File.Exists(path))
                        foreach (KeyValuePair<string, string> e in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)))
                            values[e.Key] = e.Value[0] == 'i' ? int.Parse(e.Value.Substring(2), CultureInfo.InvariantCulture)
                                : e.Value[0] == 'f' ? float.Parse(e.Value.Substring(2), CultureInfo.InvariantCulture)
                                : (object)e.Value.Substring(2);
                }
                loaded = true;
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void SetInt(string key, int value) { Set(key, value); }

        public static void SetFloat(string key, float value) { Set(key, value); }

        /// <summary>Writes the file (through a temporary file, so a kill never leaves half of it).</summary>
        public static void Save()
        {
            if (path == null)
                return;
            Dictionary<string, string> text = new Dictionary<string, string>();
            foreach (KeyValuePair<string, object> e in Values)
                text[e.Key] = (e.Value is int ? "i:" : e.Value is float ? "f:" : "s:") + string.Format(CultureInfo.InvariantCulture, "{0}", e.Value);
            File.WriteAllText(path + ".tmp", JsonSerializer.Serialize(text));
            File.Move(path + ".tmp", path, true);
        }

        /// <summary>
        /// Each change writes the file at once in this stub, whereas Unity keeps changes in memory
        /// until Save is called or the application quits.
        /// </summary>
        static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        internal static void Reset()
        {
            values.Clear();
            path = null;
            loaded = false;
        }
    }
}
