// Stand-in of the Unity engine: PlayerPrefs, kept in PlayerPrefs.json in EngineLoop.SettingsFolder.
using System;
using System.Collections;
using System.Globalization;
using System.IO;

namespace UnityEngine {
    /// <summary>
    /// Ints and strings by key, written to the settings folder on every change and read back
    /// at the first use after a start (in memory only while no folder is set).
    /// </summary>
    public static class PlayerPrefs {
        /// <summary>
        /// Unlike Unity's PlayerPrefs, this stub has no float values (GetFloat, SetFloat), no
        /// HasKey and no DeleteAll.
        /// </summary>
        private const string FileName = "PlayerPrefs.json";
        private static Hashtable ints;
        private static Hashtable strings;

        public static int GetInt(string key, int defaultValue = 0) {
            Load();
            return ints.ContainsKey(key) ? Convert.ToInt32(ints[key], CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetInt(string key, int value) {
            Load();
            Set(ints, key, value);
        }

        public static string GetString(string key, string defaultValue = "") {
            Load();
            return strings.ContainsKey(key) ? (string)strings[key] : defaultValue;
        }

        public static void SetString(string key, string value) {
            Load();
            Set(strings, key, value);
        }

        public static void DeleteKey(string key) {
            Load();
            ints.Remove(key);
            strings.Remove(key);
            Save();
        }

        public static void Save() {
            Load();
            string folder = EngineLoop.SettingsFolder;
            if (folder != null) {
                Hashtable all = new Hashtable();
                all["int"] = ints;
                all["string"] = strings;
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, FileName), all.toJson());
            }
        }

        internal static void Reset() {
            ints = null;
        }

        private static void Set(Hashtable table, string key, object value) {
            ints.Remove(key);
            strings.Remove(key);
            table[key] = value;
            Save();
        }

        private static void Load() {
            if (ints != null) {
                return;
            }
            string folder = EngineLoop.SettingsFolder;
            string path = folder == null ? null : Path.Combine(folder, FileName);
            Hashtable all = path != null && File.Exists(path) ? File.ReadAllText(path).hashtableFromJson() : null;
            ints = Table(all, "int");
            strings = Table(all, "string");
        }

        private static Hashtable Table(Hashtable all, string name) {
            Hashtable table = all == null ? null : all[name] as Hashtable;
            return table ?? new Hashtable();
        }
    }
}
