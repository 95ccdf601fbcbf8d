// Stand-in for UnityEngine.PlayerPrefs: typed values kept in the file named by the environment variable
// PLAYERPREFS_FILE (default "PlayerPrefs.prefs" in the current directory). The file is read when the prefs are
// first touched after a reset and written by Save and by EngineLoop.Reset.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string path;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    Load();
                }
                return values;
            }
        }

        static void Load()
        {
            string file = System.Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
            path = Path.GetFullPath(string.IsNullOrEmpty(file) ? "PlayerPrefs.prefs" : file);
            values = new Dictionary<string, object>();
            if (!File.Exists(path))
            {
                return;
            }
            var stored = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path));
            foreach (var pair in stored ?? new Dictionary<string, string[]>())
            {
                string kind = pair.Value[0], text = pair.Value[1];
                if (kind == "int")
                {
                    values[pair.Key] = int.Parse(text, CultureInfo.InvariantCulture);
                }
                else if (kind == "float")
                {
                    values[pair.Key] = float.Parse(text, CultureInfo.InvariantCulture);
                }
                else
                {
                    values[pair.Key] = text;
                }
            }
        }

        public static void Save()
        {
            var stored = new Dictionary<string, string[]>();
            foreach (var pair in Values)
            {
                object v = pair.Value;
                string kind = v is int ? "int" : v is float ? "float" : "string";
                string text = v is float f ? f.ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(v, CultureInfo.InvariantCulture);
                stored[pair.Key] = new[] { kind, text };
            }
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllText(path, JsonSerializer.Serialize(stored));
        }

        /// <summary>
        /// Not a Unity member: if the cache was loaded, this writes it back to the file, then drops
        /// it so the next access reads the file again.
        /// </summary>
        internal static void EngineReset()
        {
            if (values != null)
            {
                Save();
            }
            values = null;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }
    }
}
