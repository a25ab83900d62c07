// Stand-in for Unity's PlayerPrefs: typed key/value preferences kept in memory, read at first
// use from playerprefs.json in Application.persistentDataPath and written there by Save (which
// the player loop also calls on quit). A value read as another type than written gives the default.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Typed values sit in one dictionary behind a lock and are loaded through Values on first use;
    /// Unity keeps PlayerPrefs in platform storage such as the Windows registry, not in a file
    /// under persistentDataPath.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string kFileName = "playerprefs.json";
        private static readonly object s_lock = new object();
        private static Dictionary<string, object> s_values;
        private static string s_loadedFrom;

        public static bool HasKey(string _key) {
            lock (s_lock) {
                return Values.ContainsKey(_key);
            }
        }

        public static string GetString(string _key, string _default = "") {
            return Get(_key, _default);
        }

        public static int GetInt(string _key, int _default = 0) {
            return Get(_key, _default);
        }

        public static float GetFloat(string _key, float _default = 0f) {
            return Get(_key, _default);
        }

        public static void SetString(string _key, string _value) {
            Set(_key, _value);
        }

        public static void SetInt(string _key, int _value) {
            Set(_key, _value);
        }

        public static void SetFloat(string _key, float _value) {
            Set(_key, _value);
        }

        public static void DeleteKey(string _key) {
            lock (s_lock) {
                Values.Remove(_key);
            }
        }

        public static void DeleteAll() {
            lock (s_lock) {
                Values.Clear();
            }
        }

        /// <summary>Writes the preferences to the file, each as [type, value].</summary>
        public static void Save() {
            lock (s_lock) {
                Dictionary<string, string[]> _file = new Dictionary<string, string[]>();
                foreach (KeyValuePair<string, object> _pair in Values) {
                    string _type = _pair.Value is int ? "int" : _pair.Value is float ? "float" : "string";
                    _file[_pair.Key] = new string[] { _type, Convert.ToString(_pair.Value, CultureInfo.InvariantCulture) };
                }
                File.WriteAllText(FilePath, JsonSerializer.Serialize(_file));
            }
        }

        private static T Get<T>(string _key, T _default) {
            lock (s_lock) {
                object _value;
                return Values.TryGetValue(_key, out _value) && _value is T ? (T)_value : _default;
            }
        }

        private static void Set(string _key, object _value) {
            lock (s_lock) {
                Values[_key] = _value;
            }
        }

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, kFileName); } }

        // The preferences of the current data folder, loaded when first needed there.
        private static Dictionary<string, object> Values {
            get {
                string _path = FilePath;
                // A change of persistentDataPath reloads from the new folder's file, so values set
                // under the old path but not saved are dropped.
                if (s_values == null || s_loadedFrom != _path) {
                    s_values = Load(_path);
                    s_loadedFrom = _path;
                }
                return s_values;
            }
        }

        private static Dictionary<string, object> Load(string _path) {
            Dictionary<string, object> _values = new Dictionary<string, object>();
            if (!File.Exists(_path)) {
                return _values;
            }
            try {
                foreach (KeyValuePair<string, string[]> _pair in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(_path))) {
                    string _type = _pair.Value[0], _text = _pair.Value[1];
                    _values[_pair.Key] = _type == "int" ? int.Parse(_text, CultureInfo.InvariantCulture)
                        : _type == "float" ? (object)float.Parse(_text, CultureInfo.InvariantCulture) : _text;
                }
            }
            catch (Exception e) {
                Debug.LogWarning("PlayerPrefs: " + _path + " could not be read, starting empty: " + e.Message);
                _values.Clear();
            }
            return _values;
        }
    }
}
