// Stand-in for Unity's Object: the base of every engine object. A destroyed object compares
// equal to null and tests false, as in Unity. Destroy takes effect at the end of the frame;
// Instantiate clones (a GameObject with its whole hierarchy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string m_name = string.Empty;
        internal bool m_destroyed;

        public virtual string name {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>Makes the object gone for good; GameObject and Component add their callbacks.</summary>
        internal virtual void DestroyNow() {
            m_destroyed = true;
        }

        private static bool IsNull(Object _obj) {
            return ReferenceEquals(_obj, null) || _obj.m_destroyed;
        }

        public static bool operator ==(Object _a, Object _b) {
            bool _aNull = IsNull(_a), _bNull = IsNull(_b);
            return _aNull || _bNull ? _aNull && _bNull : ReferenceEquals(_a, _b);
        }

        public static bool operator !=(Object _a, Object _b) {
            return !(_a == _b);
        }

        public static implicit operator bool(Object _obj) {
            return !IsNull(_obj);
        }

        public override bool Equals(object _other) {
            return ReferenceEquals(this, _other) || (_other == null && m_destroyed);
        }

        public override int GetHashCode() {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString() {
            return m_destroyed ? "null" : name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object _obj) {
            if (!IsNull(_obj)) {
                PlayerLoopRunner.ScheduleDestroy(_obj);
            }
        }

        /// <summary>Keeps a root GameObject (or the one a component is on) across scene loads.</summary>
        public static void DontDestroyOnLoad(Object _target) {
            GameObject _go = _target as GameObject;
            if (_go == null && _target is Component) {
                _go = ((Component)_target).gameObject;
            }
            if (_go == null) {
                return;
            }
            if (_go.transform.parent != null) {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            _go.m_dontDestroyOnLoad = true;
        }

        /// <summary>
        /// Clones the object. A GameObject (or a component's GameObject) is cloned with its children
        /// and components; references between the cloned objects point to the clones. The clone
        /// is a top object at the original's world place, and wakes like a new object.
        /// </summary>
        public static T Instantiate<T>(T _original) where T : Object {
            if (IsNull(_original)) {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Component _component = _original as Component;
            GameObject _source = _component != null ? _component.gameObject : _original as GameObject;
            if (_source == null) {
                Object _copy = (Object)_original.MemberwiseClone();
                _copy.m_name = _original.m_name + "(Clone)";
                return (T)_copy;
            }
            Dictionary<Object, Object> _map = new Dictionary<Object, Object>();
            GameObject _clone = CloneHierarchy(_source, _map);
            foreach (KeyValuePair<Object, Object> _pair in _map) {
                if (_pair.Key is Component) {
                    CopyFields((Component)_pair.Key, (Component)_pair.Value, _map);
                }
            }
            _clone.name = _source.name + "(Clone)";
            _clone.transform.position = _source.transform.position;
            _clone.transform.rotation = _source.transform.rotation;
            _clone.RefreshActivation();
            return (T)(_component != null ? _map[_component] : _clone);
        }

        private static GameObject CloneHierarchy(GameObject _source, Dictionary<Object, Object> _map) {
            GameObject _clone = new GameObject(_source.name);
            _clone.SetActiveSilently(_source.activeSelf);
            if (_source.transform.GetType() != typeof(Transform)) {
                _clone.AddComponent(_source.transform.GetType());
            }
            _map[_source] = _clone;
            _map[_source.transform] = _clone.transform;
            _clone.transform.CopyLocalPlacement(_source.transform);
            foreach (Component _c in _source.GetComponents<Component>()) {
                if (!(_c is Transform)) {
                    Component _copy = (Component)Activator.CreateInstance(_c.GetType(), true);
                    _clone.Attach(_copy);
                    _map[_c] = _copy;
                }
            }
            for (int i = 0; i < _source.transform.childCount; i++) {
                GameObject _child = CloneHierarchy(_source.transform.GetChild(i).gameObject, _map);
                _child.transform.SetParentSilently(_clone.transform);
            }
            return _clone;
        }

        // Copies the state a script or engine component holds in its fields; engine bookkeeping
        // (Object, Component, Transform links, MonoBehaviour), events and readonly fields stay the
        // clone's own.
        private static void CopyFields(Component _from, Component _to, Dictionary<Object, Object> _map) {
            Behaviour _behaviour = _from as Behaviour;
            if (_behaviour != null) {
                ((Behaviour)_to).m_enabled = _behaviour.m_enabled;
            }
            for (Type t = _from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType) {
                foreach (FieldInfo _field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (!_field.IsInitOnly && !typeof(Delegate).IsAssignableFrom(_field.FieldType)) {
                        _field.SetValue(_to, Remap(_field.GetValue(_from), _map));
                    }
                }
            }
        }

        private static object Remap(object _value, Dictionary<Object, Object> _map) {
            Object _obj = _value as Object;
            Object _mapped;
            if (!ReferenceEquals(_obj, null)) {
                return _map.TryGetValue(_obj, out _mapped) ? _mapped : _obj;
            }
            Array _array = _value as Array;
            if (_array != null) {
                Array _copy = (Array)_array.Clone();
                for (int i = 0; _copy.Rank == 1 && !_copy.GetType().GetElementType().IsValueType && i < _copy.Length; i++) {
                    _copy.SetValue(Remap(_copy.GetValue(i), _map), i);
                }
                return _copy;
            }
            if (_value != null && _value.GetType().IsGenericType && _value.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
                IList _list = (IList)Activator.CreateInstance(_value.GetType());
                foreach (object _item in (IList)_value) {
                    _list.Add(Remap(_item, _map));
                }
                return _list;
            }
            return _value;
        }
    }
}
