// Stand-in for Unity's GameObject: a named node of the scene hierarchy (through its Transform)
// holding components. Adding a script to an active object wakes it (Awake, OnEnable); activation
// changes reach every script below; Find looks up active objects by name or path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only part of Unity's GameObject is here: members such as tag, layer, CompareTag,
    /// SendMessage, GetComponentsInChildren and the constructor that takes component types are not
    /// in this stub.
    /// </summary>
    public sealed class GameObject : Object
    {
        private readonly List<Component> m_components = new List<Component>();
        private Transform m_transform;
        private bool m_activeSelf = true;
        private bool m_dying;
        internal bool m_dontDestroyOnLoad;

        public GameObject() : this("New Game Object") { }

        public GameObject(string _name) {
            name = _name;
            m_transform = new Transform();
            Attach(m_transform);
            PlayerLoopRunner.Register(this);
        }

        public Transform transform { get { return m_transform; } }
        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy {
            get { return m_activeSelf && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool _value) {
            if (m_activeSelf != _value) {
                m_activeSelf = _value;
                RefreshActivation();
            }
        }

        internal void SetActiveSilently(bool _value) {
            m_activeSelf = _value;
        }

        /// <summary>Brings every script here and below in line with its active and enabled state.</summary>
        internal void RefreshActivation() {
            foreach (Component _c in m_components.ToArray()) {
                MonoBehaviour _script = _c as MonoBehaviour;
                if (_script != null) {
                    _script.RefreshActivation();
                }
            }
            foreach (Transform _child in m_transform.Children()) {
                _child.gameObject.RefreshActivation();
            }
        }

        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds the components it requires first, then the component, then wakes a script.</summary>
        public Component AddComponent(Type _type) {
            if (!typeof(Component).IsAssignableFrom(_type) || _type.IsAbstract) {
                Debug.LogError("AddComponent: " + _type + " is not a component type that can be added.");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(_type)) {
                if (!_type.IsInstanceOfType(m_transform)) {
                    Transform _replacement = (Transform)Activator.CreateInstance(_type, true);
                    m_transform.MoveTo(_replacement);
                    m_components[m_components.IndexOf(m_transform)] = _replacement;
                    _replacement.m_gameObject = this;
                    m_transform.m_destroyed = true;
                    m_transform = _replacement;
                }
                return m_transform;
            }
            foreach (RequireComponent _require in _type.GetCustomAttributes(typeof(RequireComponent), true)) {
                if (FindComponent(_require.m_Type0) == null) {
                    AddComponent(_require.m_Type0);
                }
            }
            Component _component = (Component)Activator.CreateInstance(_type, true);
            Attach(_component);
            MonoBehaviour _script = _component as MonoBehaviour;
            if (_script != null) {
                _script.RefreshActivation();
            }
            return _component;
        }

        internal void Attach(Component _component) {
            _component.m_gameObject = this;
            m_components.Add(_component);
            MonoBehaviour _script = _component as MonoBehaviour;
            if (_script != null) {
                PlayerLoopRunner.Register(_script);
            }
        }

        internal void Detach(Component _component) {
            m_components.Remove(_component);
        }

        public T GetComponent<T>() {
            return (T)(object)FindComponent(typeof(T));
        }

        private Component FindComponent(Type _type) {
            foreach (Component _c in m_components) {
                if (_type.IsInstanceOfType(_c) && !_c.m_destroyed) {
                    return _c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>() {
            List<T> _found = new List<T>();
            CollectComponents(_found, false);
            return _found.ToArray();
        }

        /// <summary>The first component of type T here or on an active object below, depth first.</summary>
        public T GetComponentInChildren<T>() {
            List<T> _found = new List<T>();
            CollectComponents(_found, true);
            return _found.Count > 0 ? _found[0] : default(T);
        }

        private void CollectComponents<T>(List<T> _found, bool _withChildren) {
            if (_withChildren && !activeInHierarchy) {
                return;
            }
            foreach (Component _c in m_components) {
                if (_c is T && !_c.m_destroyed) {
                    _found.Add((T)(object)_c);
                }
            }
            for (int i = 0; _withChildren && _found.Count == 0 && i < m_transform.childCount; i++) {
                m_transform.GetChild(i).gameObject.CollectComponents(_found, true);
            }
        }

        /// <summary>
        /// The first active GameObject with this name; a name with '/' is a path of names from a
        /// root object (a leading '/' only marks the root).
        /// </summary>
        public static GameObject Find(string _name) {
            string[] _parts = _name.TrimStart('/').Split(new char[] { '/' }, 2);
            foreach (GameObject _go in PlayerLoopRunner.AllGameObjects()) {
                if (_go.name != _parts[0] || !_go.activeInHierarchy) {
                    continue;
                }
                if (_parts.Length == 1 && !_name.StartsWith("/")) {
                    return _go;
                }
                if (_go.transform.parent == null) {
                    Transform _found = _parts.Length == 1 ? _go.transform : _go.transform.Find(_parts[1]);
                    if (_found != null && _found.gameObject.activeInHierarchy) {
                        return _found.gameObject;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Destroys this object and everything below it: scripts get OnDisable and OnDestroy while
        /// the hierarchy is still whole, then the objects are cut loose and gone.
        /// </summary>
        internal override void DestroyNow() {
            if (m_destroyed || m_dying) {
                return;
            }
            m_dying = true;
            List<GameObject> _tree = new List<GameObject>();
            CollectTree(_tree);
            foreach (GameObject _go in _tree) {
                foreach (Component _c in _go.m_components.ToArray()) {
                    MonoBehaviour _script = _c as MonoBehaviour;
                    if (_script != null) {
                        _script.SendDestroyMessages();
                    }
                }
            }
            m_transform.SetParentSilently(null);
            foreach (GameObject _go in _tree) {
                foreach (Component _c in _go.m_components) {
                    _c.m_destroyed = true;
                    MonoBehaviour _script = _c as MonoBehaviour;
                    if (_script != null) {
                        PlayerLoopRunner.Unregister(_script);
                    }
                }
                _go.m_destroyed = true;
                PlayerLoopRunner.Unregister(_go);
            }
        }

        private void CollectTree(List<GameObject> _tree) {
            _tree.Add(this);
            foreach (Transform _child in m_transform.Children()) {
                _child.gameObject.CollectTree(_tree);
            }
        }
    }
}
