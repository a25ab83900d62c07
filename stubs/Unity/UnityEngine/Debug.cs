// Stand-in for Unity's Debug: writes each message to the console with its level. This is a
// release build, so isDebugBuild is false.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object _message) {
            Write("Log", _message);
        }

        public static void LogWarning(object _message) {
            Write("Warning", _message);
        }

        public static void LogError(object _message) {
            Write("Error", _message);
        }

        public static void LogException(Exception _exception) {
            Write("Exception", _exception);
        }

        private static void Write(string _level, object _message) {
            Console.WriteLine("[" + _level + "] " + (_message == null ? "Null" : _message.ToString()));
        }
    }
}
