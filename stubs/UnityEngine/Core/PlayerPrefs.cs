// Engine stand-in: UnityEngine.PlayerPrefs (in memory, kept in the JSON file Engine.PrefsFile).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string[]> s_Prefs = new Dictionary<string, string[]>();
        internal static bool s_Loaded;

        static Dictionary<string, string[]> Prefs
        {
            get
            {
                if (!s_Loaded)
                {
                    s_Loaded = true;
                    s_Prefs.Clear();
                    string f = Engine.PrefsFile;
                    if (!string.IsNullOrEmpty(f) && File.Exists(f))
                        s_Prefs = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(f)) ?? new Dictionary<string, string[]>();
                }
                return s_Prefs;
            }
        }

        /// <summary>
        /// Every set, and every delete, writes the whole file at once here, while Unity keeps
        /// changes in memory until Save is called or the application quits.
        /// </summary>
        static void Set(string key, string type, string value) { Prefs[key] = new[] { type, value }; Save(); }
        static string Get(string key, string type) { return Prefs.TryGetValue(key, out string[] v) && v[0] == type ? v[1] : null; }

        public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "string", value); }
        public static int GetInt(string key) { string v = Get(key, "int"); return v == null ? 0 : int.Parse(v, CultureInfo.InvariantCulture); }
        public static float GetFloat(string key) { string v = Get(key, "float"); return v == null ? 0f : float.Parse(v, CultureInfo.InvariantCulture); }
        public static string GetString(string key) { return Get(key, "string") ?? ""; }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }

        public static void Save()
        {
            string f = Engine.PrefsFile;
            if (string.IsNullOrEmpty(f)) return;
            string dir = Path.GetDirectoryName(Path.GetFullPath(f));
            Directory.CreateDirectory(dir);
            File.WriteAllText(f, JsonSerializer.Serialize(Prefs));
        }
    }
}
