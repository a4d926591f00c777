// Stand-in for the Unity engine (UnityEngine PlayerPrefs): values kept in EngineHost.DataPath/playerprefs.json; see README.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// Keeps every preference in one JSON file under EngineHost.DataPath, reloaded when that path
    /// changes or the host resets. Unlike Unity, which holds changes in memory until Save or quit,
    /// each Set and DeleteKey here rewrites the whole file at once, through a temporary file.
    /// </summary>
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> Ints = new Dictionary<string, int>();
            public Dictionary<string, float> Floats = new Dictionary<string, float>();
            public Dictionary<string, string> Strings = new Dictionary<string, string>();
        }

        private static readonly object _lock = new object();
        private static Store _store;
        private static string _loadedFile;
        private static bool _hooked;

        private static string FilePath => Path.Combine(EngineHost.DataPath, "playerprefs.json");

        private static Store Current
        {
            get
            {
                if (!_hooked)
                {
                    _hooked = true;
                    EngineHost.Resetting += () => { lock (_lock) _store = null; };
                }
                string file = FilePath;
                if (_store == null || _loadedFile != file)
                {
                    _loadedFile = file;
                    _store = File.Exists(file) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(file)) ?? new Store() : new Store();
                }
                return _store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            lock (_lock) return Current.Ints.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            lock (_lock) return Current.Floats.TryGetValue(key, out float v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            lock (_lock) return Current.Strings.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) => Set(key, s => s.Ints[key] = value);

        public static void SetFloat(string key, float value) => Set(key, s => s.Floats[key] = value);

        public static void SetString(string key, string value) => Set(key, s => s.Strings[key] = value ?? "");

        public static bool HasKey(string key)
        {
            lock (_lock)
            {
                Store s = Current;
                return s.Ints.ContainsKey(key) || s.Floats.ContainsKey(key) || s.Strings.ContainsKey(key);
            }
        }

        public static void DeleteKey(string key) => Set(key, s => { });

        public static void Save()
        {
            lock (_lock) Write();
        }

        private static void Set(string key, System.Action<Store> set)
        {
            lock (_lock)
            {
                Store s = Current;
                s.Ints.Remove(key);
                s.Floats.Remove(key);
                s.Strings.Remove(key);
                set(s);
                Write();
            }
        }

        private static void Write()
        {
            Store s = Current;
            Directory.CreateDirectory(Path.GetDirectoryName(_loadedFile));
            string temp = _loadedFile + ".tmp";
            File.WriteAllText(temp, JsonConvert.SerializeObject(s, Formatting.Indented));
            File.Move(temp, _loadedFile, true);
        }
    }
}
