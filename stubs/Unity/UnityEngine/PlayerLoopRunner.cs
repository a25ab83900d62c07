// STAND-IN ONLY: Unity has no such class; its native player loop does this work. The host
// (example/, tests) drives the frames with it. A frame: the time step, a pending scene load, Start
// for scripts that have not started, Update, coroutines, LateUpdate, then the objects destroyed
// during the frame go. RunUntil stops once Application.Quit was called.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
    public static class PlayerLoopRunner
    {
        public const int kFramesPerSecond = 60;

        private static readonly List<GameObject> s_gameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_scripts = new List<MonoBehaviour>();
        private static readonly List<Object> s_pendingDestroys = new List<Object>();
        private static bool s_inFrame;
        private static bool s_quitHandled;

        /// <summary>When set, RunUntil holds each frame to about 1/60 s, as a device would.</summary>
        public static bool Paced { get; set; }

        /// <summary>Set once Application.Quit was called (cleared by Reset).</summary>
        public static bool QuitRequested { get; private set; }

        /// <summary>Runs one frame.</summary>
        public static void Tick() {
            if (s_inFrame) {
                throw new InvalidOperationException("PlayerLoopRunner.Tick called from inside a frame.");
            }
            s_inFrame = true;
            try {
                Time.BeginFrame();
                SceneManagement.SceneManager.LoadPendingScene();
                StartNewScripts();
                SendToRunning(true, "Update");
                foreach (MonoBehaviour _script in s_scripts.ToArray()) {
                    if (!_script.m_destroyed) {
                        _script.ResumeCoroutines();
                    }
                }
                SendToRunning(true, "LateUpdate");
                DestroyPending();
            }
            finally {
                s_inFrame = false;
            }
            if (QuitRequested) {
                HandleQuit();
            }
        }

        /// <summary>
        /// Runs frames until the condition holds, Application.Quit is called or the timeout (real
        /// seconds) passes; returns whether the condition holds.
        /// </summary>
        public static bool RunUntil(Func<bool> _condition, float _timeoutSeconds) {
            Stopwatch _clock = Stopwatch.StartNew();
            while (!_condition()) {
                if (QuitRequested || _clock.Elapsed.TotalSeconds >= _timeoutSeconds) {
                    return _condition();
                }
                TickPaced();
            }
            return true;
        }

        /// <summary>
        /// Destroys every object at once (kept ones too), forgets the scene state and the quit
        /// request: a fresh start for the next run in the same process. Time keeps running.
        /// </summary>
        public static void Reset() {
            // A few passes, for objects that OnDestroy handlers make.
            for (int i = 0; i < 3 && s_gameObjects.Count > 0; i++) {
                foreach (GameObject _go in s_gameObjects.ToArray()) {
                    if (_go.transform.parent == null) {
                        _go.DestroyNow();
                    }
                }
            }
            s_gameObjects.Clear();
            s_scripts.Clear();
            s_pendingDestroys.Clear();
            SceneManagement.SceneManager.ResetScenes();
            Resources.ForgetLoaded();
            QuitRequested = false;
            s_quitHandled = false;
        }

        /// <summary>The app going to the background (false) or coming back (true), as the OS reports it.</summary>
        public static void SetApplicationFocus(bool _focused) {
            SendToRunning(false, "OnApplicationPause", !_focused);
            SendToRunning(false, "OnApplicationFocus", _focused);
        }

        private static void TickPaced() {
            Stopwatch _frame = Stopwatch.StartNew();
            Tick();
            int _rest = 1000 / kFramesPerSecond - (int)_frame.ElapsedMilliseconds;
            if (Paced && _rest > 0) {
                Thread.Sleep(_rest);
            }
        }

        // Start comes once a script is active and enabled; scripts made by a Start start too.
        private static void StartNewScripts() {
            bool _startedAny = true;
            while (_startedAny) {
                _startedAny = false;
                foreach (MonoBehaviour _script in s_scripts.ToArray()) {
                    if (!_script.m_started && IsRunning(_script)) {
                        _script.m_started = true;
                        _startedAny = true;
                        _script.SendMessageToSelf("Start");
                    }
                }
            }
        }

        private static bool IsRunning(MonoBehaviour _script) {
            return !_script.m_destroyed && _script.isActiveAndEnabled;
        }

        /// <summary>Sends the message to every running script (only to the started ones where asked).</summary>
        private static void SendToRunning(bool _startedOnly, string _message, params object[] _args) {
            foreach (MonoBehaviour _script in s_scripts.ToArray()) {
                if ((!_startedOnly || _script.m_started) && IsRunning(_script)) {
                    _script.SendMessageToSelf(_message, _args);
                }
            }
        }

        internal static void RequestQuit() {
            QuitRequested = true;
            if (!s_inFrame) {
                HandleQuit();
            }
        }

        // As Unity does on quitting: OnApplicationQuit to the scripts, and PlayerPrefs saved.
        private static void HandleQuit() {
            if (!s_quitHandled) {
                s_quitHandled = true;
                SendToRunning(false, "OnApplicationQuit");
                PlayerPrefs.Save();
            }
        }

        internal static void ScheduleDestroy(Object _obj) {
            if (!s_pendingDestroys.Contains(_obj)) {
                s_pendingDestroys.Add(_obj);
            }
        }

        private static void DestroyPending() {
            while (s_pendingDestroys.Count > 0) {
                Object _obj = s_pendingDestroys[0];
                s_pendingDestroys.RemoveAt(0);
                if (!_obj.m_destroyed) {
                    _obj.DestroyNow();
                }
            }
        }

        internal static void Register(GameObject _go) {
            s_gameObjects.Add(_go);
        }

        internal static void Unregister(GameObject _go) {
            s_gameObjects.Remove(_go);
        }

        internal static void Register(MonoBehaviour _script) {
            s_scripts.Add(_script);
        }

        internal static void Unregister(MonoBehaviour _script) {
            s_scripts.Remove(_script);
        }

        /// <summary>The live GameObjects, oldest first (a copy).</summary>
        internal static GameObject[] AllGameObjects() {
            return s_gameObjects.ToArray();
        }
    }
}
