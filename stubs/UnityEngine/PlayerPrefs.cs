// Stand-in of Unity's engine API (UnityEngine): Application and PlayerPrefs. The persistent data
// folder comes from the setting UNITY_PERSISTENT_DATA_PATH (default: "persistent" in the current
// folder); PlayerPrefs keeps its values in a file there.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.CurrentDirectory, "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        /// <summary>
        /// The value is only stored here, whereas in Unity it lets the player keep running while it
        /// does not have focus.
        /// </summary>
        public static bool runInBackground { get; set; }

        // Nothing here opens a browser; the address is logged.
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        // Each line: kind (i, f, s), the key and the value, the strings in base64.
        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null && loadedFrom == FilePath) return values;
                loadedFrom = FilePath;
                values = new Dictionary<string, object>();
                if (!File.Exists(loadedFrom)) return values;
                foreach (var line in File.ReadAllLines(loadedFrom))
                {
                    var parts = line.Split('\t');
                    if (parts.Length != 3) continue;
                    string key = Decode(parts[1]);
                    if (parts[0] == "i") values[key] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                    else if (parts[0] == "f") values[key] = float.Parse(parts[2], CultureInfo.InvariantCulture);
                    else values[key] = Decode(parts[2]);
                }
                return values;
            }
        }
        static string Encode(string s) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(s)); }
        static string Decode(string s) { return Encoding.UTF8.GetString(Convert.FromBase64String(s)); }

        internal static void Reload() { values = null; }

        /// <summary>
        /// Each setter, DeleteKey and DeleteAll rewrites the whole file at once, whereas Unity
        /// keeps changes in memory until Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; Save(); }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var pair in Values)
            {
                string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string value = pair.Value is string s ? Encode(s) : pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                sb.Append(kind).Append('\t').Append(Encode(pair.Key)).Append('\t').Append(value).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString());
        }
    }
}
