// Stand-in for Unity's UnityEngine.PlayerPrefs (engine not available here).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Kept in the JSON file PlayerPrefs.json in Application.persistentDataPath (ints as integers,
    /// floats as decimals, strings as strings); Save() and every Set*/Delete* write it. Loaded on first use
    /// and again on EngineLoop.Reset().
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly object s_Lock = new object();
        private static Dictionary<string, JToken> s_Data;
        private static string s_Path;

        private static Dictionary<string, JToken> Data
        {
            get
            {
                if (s_Data == null) Load();
                return s_Data;
            }
        }

        internal static void Reload()
        {
            lock (s_Lock) { s_Data = null; Load(); }
        }

        private static void Load()
        {
            s_Path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            var data = new Dictionary<string, JToken>();
            try
            {
                if (File.Exists(s_Path))
                {
                    var obj = JObject.Parse(File.ReadAllText(s_Path));
                    foreach (var p in obj.Properties()) data[p.Name] = p.Value;
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs: could not read " + s_Path + ": " + e.Message);
            }
            s_Data = data;
        }

        private static void Write()
        {
            var obj = new JObject();
            foreach (var kv in s_Data) obj[kv.Key] = kv.Value;
            Directory.CreateDirectory(Path.GetDirectoryName(s_Path));
            string tmp = s_Path + ".tmp";
            File.WriteAllText(tmp, obj.ToString(Formatting.Indented));
            File.Move(tmp, s_Path, true);
        }

        /// <summary>
        /// Every Set writes the file at once. Unity keeps changes in memory until Save or
        /// application quit.
        /// </summary>
        public static void SetInt(string key, int value) { lock (s_Lock) { Data[key] = new JValue(value); Write(); } }
        public static void SetFloat(string key, float value) { lock (s_Lock) { Data[key] = new JValue((double)value); Write(); } }
        public static void SetString(string key, string value) { lock (s_Lock) { Data[key] = new JValue(value ?? ""); Write(); } }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue)
        {
            lock (s_Lock)
                return Data.TryGetValue(key, out var t) && t.Type == JTokenType.Integer ? (int)(long)t : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            lock (s_Lock)
                return Data.TryGetValue(key, out var t) && t.Type == JTokenType.Float ? (float)(double)t : defaultValue;
        }

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue)
        {
            lock (s_Lock)
                return Data.TryGetValue(key, out var t) && t.Type == JTokenType.String ? (string)t : defaultValue;
        }

        public static bool HasKey(string key) { lock (s_Lock) return Data.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (s_Lock) { if (Data.Remove(key)) Write(); } }
        public static void DeleteAll() { lock (s_Lock) { Data.Clear(); Write(); } }
        public static void Save() { lock (s_Lock) { var _ = Data; Write(); } }
    }
}
