// Stand-in for the Unity engine: PlayerPrefs, kept in memory and written by Save to a plain text
// file (one "type<TAB>key<TAB>value" line an entry) whose path EngineDriver.PrefsPath sets.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();
        private static string s_path;

        internal static void Load(string path)
        {
            s_path = path;
            s_values.Clear();
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                string key = Unescape(parts[1]);
                string value = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "int":
                        s_values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case "float":
                        s_values[key] = float.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    default:
                        s_values[key] = value;
                        break;
                }
            }
        }

        public static void Save()
        {
            if (string.IsNullOrEmpty(s_path))
            {
                return;
            }
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, object> entry in s_values)
            {
                string type = entry.Value is int ? "int" : entry.Value is float ? "float" : "string";
                string value = entry.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(entry.Value, CultureInfo.InvariantCulture);
                text.Append(type).Append('\t').Append(Escape(entry.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            File.WriteAllText(s_path, text.ToString());
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        }

        private static string Unescape(string s)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    i++;
                    result.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i]);
                }
                else
                {
                    result.Append(s[i]);
                }
            }
            return result.ToString();
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return s_values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return s_values.TryGetValue(key, out object value) && value is float f ? f : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            return s_values.TryGetValue(key, out object value) && value is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            s_values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            s_values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            s_values[key] = value;
        }
    }
}
