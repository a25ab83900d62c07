// Stand-in for Unity's Application: runs as a Linux player (the scripts' non-Android paths),
// keeps its data in the folder named by the environment variable UNLUCKY13_DATA (else one under
// the temp folder), logs what would leave the app (OpenURL) and ends the player loop on Quit.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private const string kDataFolderVariable = "UNLUCKY13_DATA";

        private static string s_createdDataPath;

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        /// <summary>The bundle version of the player settings.</summary>
        public static string version { get { return "1.0.0"; } }

        public static string unityVersion { get { return "5.6.0f3"; } }

        public static string persistentDataPath {
            get {
                string _path = Environment.GetEnvironmentVariable(kDataFolderVariable);
                if (string.IsNullOrEmpty(_path)) {
                    _path = Path.Combine(Path.GetTempPath(), "unlucky13-data");
                }
                _path = Path.GetFullPath(_path);
                if (_path != s_createdDataPath) {
                    Directory.CreateDirectory(_path);
                    s_createdDataPath = _path;
                }
                return _path;
            }
        }

        /// <summary>The language of the current UI culture; English where none is set.</summary>
        public static SystemLanguage systemLanguage {
            get {
                CultureInfo _culture = CultureInfo.CurrentUICulture;
                if (string.IsNullOrEmpty(_culture.Name)) {
                    return SystemLanguage.English;
                }
                while (!_culture.IsNeutralCulture && !string.IsNullOrEmpty(_culture.Parent.Name)) {
                    _culture = _culture.Parent;
                }
                string _name = _culture.EnglishName;
                int _end = _name.IndexOfAny(new char[] { ' ', '(' });
                SystemLanguage _language;
                return Enum.TryParse(_end > 0 ? _name.Substring(0, _end) : _name, out _language) ? _language : SystemLanguage.Unknown;
            }
        }

        public static void OpenURL(string _url) {
            Debug.Log("Application.OpenURL: " + _url);
        }

        public static void Quit() {
            Debug.Log("Application.Quit");
            PlayerLoopRunner.RequestQuit();
        }
    }
}
