// Stand-in for Unity's MonoBehaviour: the base of scripts. As in Unity, the lifecycle messages
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationFocus, ...) are
// methods of any visibility found by name, here by reflection; an exception in one is logged
// and the loop goes on. Awake comes when the object is first active, OnEnable/OnDisable follow
// the active-and-enabled state, Start comes before the first Update (PlayerLoopRunner). A script
// also runs its coroutines, which end when its object is deactivated or destroyed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();

        private readonly List<Coroutine> m_coroutines = new List<Coroutine>();
        private bool m_awoken;
        private bool m_enableSent;
        private bool m_destroySent;
        internal bool m_started;

        /// <summary>Sends Awake, then OnEnable or OnDisable, to match the object's state.</summary>
        internal void RefreshActivation() {
            if (m_destroyed || m_destroySent) {
                return;
            }
            bool _active = gameObject.activeInHierarchy;
            if (_active && !m_awoken) {
                m_awoken = true;
                SendMessageToSelf("Awake");
                if (m_destroyed || m_destroySent) {
                    return;
                }
            }
            bool _running = _active && m_enabled;
            if (_running != m_enableSent) {
                m_enableSent = _running;
                SendMessageToSelf(_running ? "OnEnable" : "OnDisable");
            }
            if (!_active) {
                StopAllCoroutines();
            }
        }

        internal override void OnEnabledChanged() {
            RefreshActivation();
        }

        internal void SendDestroyMessages() {
            if (m_destroySent) {
                return;
            }
            if (m_enableSent) {
                m_enableSent = false;
                SendMessageToSelf("OnDisable");
            }
            m_destroySent = true;
            StopAllCoroutines();
            if (m_awoken) {
                SendMessageToSelf("OnDestroy");
            }
        }

        /// <summary>
        /// Calls the script's method of that name if it has one (a coroutine method is started);
        /// returns whether it had one.
        /// </summary>
        internal bool SendMessageToSelf(string _message, params object[] _args) {
            MethodInfo _method = FindMessage(GetType(), _message, _args.Length);
            if (_method == null) {
                return false;
            }
            try {
                IEnumerator _routine = _method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, _args, null) as IEnumerator;
                if (_routine != null) {
                    StartCoroutine(_routine);
                }
            }
            catch (Exception e) {
                Debug.LogException(e);
            }
            return true;
        }

        private static MethodInfo FindMessage(Type _type, string _message, int _argCount) {
            (Type, string) _key = (_type, _message);
            MethodInfo _found;
            lock (s_messages) {
                if (s_messages.TryGetValue(_key, out _found)) {
                    return _found;
                }
                for (Type t = _type; _found == null && t != typeof(MonoBehaviour); t = t.BaseType) {
                    foreach (MethodInfo _m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        if (_m.Name == _message && _m.GetParameters().Length == _argCount && !_m.IsGenericMethodDefinition) {
                            _found = _m;
                            break;
                        }
                    }
                }
                s_messages[_key] = _found;
                return _found;
            }
        }

        /// <summary>Runs the routine at once up to its first yield; the player loop resumes it.</summary>
        public Coroutine StartCoroutine(IEnumerator _routine) {
            if (!gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine _coroutine = new Coroutine(_routine);
            m_coroutines.Add(_coroutine);
            _coroutine.Step();
            return _coroutine;
        }

        public void StopAllCoroutines() {
            foreach (Coroutine _coroutine in m_coroutines) {
                _coroutine.Stop();
            }
            m_coroutines.Clear();
        }

        /// <summary>Resumes the coroutines whose wait is over (player loop, after Update).</summary>
        internal void ResumeCoroutines() {
            foreach (Coroutine _coroutine in m_coroutines.ToArray()) {
                if (_coroutine.IsReady()) {
                    _coroutine.Step();
                }
            }
            m_coroutines.RemoveAll(c => c.IsDone);
        }
    }
}
