// Stand-in for the Unity engine: PlayerPrefs kept in memory; Save writes them to Host.PrefsPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store store;

        static PlayerPrefs() { Host.OnReset += () => store = null; }

        // First use after start or reset reads the file Host.PrefsPath names, if it exists.
        static Store S
        {
            get
            {
                if (store == null)
                    store = Host.PrefsPath != null && File.Exists(Host.PrefsPath)
                        ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(Host.PrefsPath)) ?? new Store()
                        : new Store();
                return store;
            }
        }

        public static int GetInt(string key, int defaultValue) => S.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue) => S.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) { S.strings.Remove(key); S.ints[key] = value; }
        public static void SetString(string key, string value) { S.ints.Remove(key); S.strings[key] = value; }
        public static void DeleteKey(string key) { S.ints.Remove(key); S.strings.Remove(key); }

        public static void Save()
        {
            // Unity always saves to its platform store; here nothing is written when
            // Host.PrefsPath is null, so values last only until the next reset.
            if (Host.PrefsPath != null) File.WriteAllText(Host.PrefsPath, JsonConvert.SerializeObject(S, Formatting.Indented));
        }
    }
}
