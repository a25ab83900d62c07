// Stand-in for Unity's Resources: Load finds a data file (any extension) under Resources/ beside
// the assembly and gives it as a TextAsset. Textures, materials, audio clips and fonts are blank
// placeholders named after the path, and so are NGUI atlases (a prefab under an "Atlases" folder that
// holds a UIAtlas). Other prefabs and assets are not written, so their loads give null, as Unity
// does for a missing asset. A loaded asset is the same object until unloaded.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

        public static T Load<T>(string _path) where T : Object {
            return Load(_path, typeof(T)) as T;
        }

        private static Object Load(string _path, Type _type) {
            string _key = _type.FullName + ":" + _path;
            Object _asset;
            lock (s_loaded) {
                if (s_loaded.TryGetValue(_key, out _asset) && _asset != null) {
                    return _asset;
                }
                _asset = _type.IsAssignableFrom(typeof(TextAsset)) ? LoadText(_path) : MakePlaceholder(_type, _path);
                if (_asset != null) {
                    _asset.name = Path.GetFileName(_path);
                    s_loaded[_key] = _asset;
                }
                return _asset;
            }
        }

        public static void UnloadAsset(Object _asset) {
            lock (s_loaded) {
                foreach (KeyValuePair<string, Object> _pair in new List<KeyValuePair<string, Object>>(s_loaded)) {
                    if (ReferenceEquals(_pair.Value, _asset)) {
                        s_loaded.Remove(_pair.Key);
                    }
                }
            }
        }

        internal static void ForgetLoaded() {
            lock (s_loaded) {
                s_loaded.Clear();
            }
        }

        private static TextAsset LoadText(string _path) {
            string _dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(_path) ?? string.Empty);
            string _name = Path.GetFileName(_path);
            if (!Directory.Exists(_dir)) {
                return null;
            }
            string _match = null;
            string[] _files = Directory.GetFiles(_dir);
            Array.Sort(_files, StringComparer.Ordinal);
            foreach (string _file in _files) {
                string _fileName = Path.GetFileNameWithoutExtension(_file);
                if (_fileName == _name) {
                    return new TextAsset(File.ReadAllBytes(_file));
                }
                if (_match == null && string.Equals(_fileName, _name, StringComparison.OrdinalIgnoreCase)) {
                    _match = _file;
                }
            }
            return _match != null ? new TextAsset(File.ReadAllBytes(_match)) : null;
        }

        private static Object MakePlaceholder(Type _type, string _path) {
            if (_type == typeof(GameObject) && _path.IndexOf("Atlases/", StringComparison.Ordinal) >= 0) {
                GameObject _atlas = new GameObject(Path.GetFileName(_path));
                _atlas.AddComponent<UIAtlas>();
                Object.DontDestroyOnLoad(_atlas);
                return _atlas;
            }
            if (_type == typeof(Texture) || _type == typeof(Texture2D)) {
                return new Texture2D(2, 2);
            }
            if (_type == typeof(Material)) {
                return new Material();
            }
            if (_type == typeof(AudioClip)) {
                return new AudioClip();
            }
            if (_type == typeof(Font)) {
                return new Font();
            }
            return null;
        }
    }
}
