// Stand-in for Unity's Transform: the place of a GameObject in the hierarchy (parent, ordered
// children, lookup by path) and its placement, kept as local position, rotation and scale; the
// world values are derived through the parents' matrices.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Transform m_parent;
        private readonly List<Transform> m_children = new List<Transform>();
        private Vector3 m_localPosition = Vector3.zero;
        private Quaternion m_localRotation = Quaternion.identity;
        private Vector3 m_localScale = Vector3.one;

        public Vector3 localPosition {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Quaternion localRotation {
            get { return m_localRotation; }
            set { m_localRotation = value; }
        }

        public Vector3 localScale {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        public Vector3 position {
            get { return m_parent == null ? m_localPosition : m_parent.localToWorldMatrix.MultiplyPoint3x4(m_localPosition); }
            set { m_localPosition = m_parent == null ? value : m_parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
        }

        public Quaternion rotation {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 eulerAngles {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>The world scale, approximated (as in Unity) by multiplying the local scales.</summary>
        public Vector3 lossyScale {
            get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
        }

        public Matrix4x4 localToWorldMatrix {
            get {
                Matrix4x4 _local = Matrix4x4.TRS(m_localPosition, m_localRotation, m_localScale);
                return m_parent == null ? _local : m_parent.localToWorldMatrix * _local;
            }
        }

        public Matrix4x4 worldToLocalMatrix {
            get {
                Matrix4x4 _inverse = Matrix4x4.Scale(Reciprocal(m_localScale)) * Matrix4x4.Rotate(Quaternion.Inverse(m_localRotation))
                    * Matrix4x4.Translate(-m_localPosition);
                return m_parent == null ? _inverse : _inverse * m_parent.worldToLocalMatrix;
            }
        }

        private static Vector3 Reciprocal(Vector3 _v) {
            return new Vector3(_v.x == 0f ? 0f : 1f / _v.x, _v.y == 0f ? 0f : 1f / _v.y, _v.z == 0f ? 0f : 1f / _v.z);
        }

        public Vector3 TransformPoint(Vector3 _point) {
            return localToWorldMatrix.MultiplyPoint3x4(_point);
        }

        public Vector3 InverseTransformPoint(Vector3 _point) {
            return worldToLocalMatrix.MultiplyPoint3x4(_point);
        }

        public Transform parent {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public int childCount { get { return m_children.Count; } }

        public Transform GetChild(int _index) {
            return m_children[_index];
        }

        /// <summary>
        /// Moves this object under a new parent (null: to the top). With worldPositionStays the
        /// world placement is kept, else the local one. Scripts below see the activation change.
        /// </summary>
        public void SetParent(Transform _parent, bool _worldPositionStays) {
            if (_parent == m_parent) {
                return;
            }
            for (Transform t = _parent; t != null; t = t.m_parent) {
                if (t == this) {
                    Debug.LogError("Cannot make " + name + " a child of itself or of its own descendant.");
                    return;
                }
            }
            bool _wasActive = gameObject.activeInHierarchy;
            Vector3 _position = position, _scale = lossyScale;
            Quaternion _rotation = rotation;
            SetParentSilently(_parent);
            if (_worldPositionStays) {
                position = _position;
                rotation = _rotation;
                m_localScale = m_parent == null ? _scale : Vector3.Scale(_scale, Reciprocal(m_parent.lossyScale));
            }
            if (gameObject.activeInHierarchy != _wasActive) {
                gameObject.RefreshActivation();
            }
        }

        /// <summary>Relinks parent and children only; a new top object stays in its old root's scene.</summary>
        internal void SetParentSilently(Transform _parent) {
            if (m_parent != null) {
                if (_parent == null) {
                    Transform _root = m_parent;
                    while (_root.m_parent != null) {
                        _root = _root.m_parent;
                    }
                    gameObject.m_dontDestroyOnLoad = _root.gameObject.m_dontDestroyOnLoad;
                }
                m_parent.m_children.Remove(this);
            }
            m_parent = _parent;
            if (_parent != null) {
                _parent.m_children.Add(this);
            }
        }

        /// <summary>A child found by name, or a descendant by a path of names such as "a/b/c".</summary>
        public Transform Find(string _path) {
            Transform _current = this;
            foreach (string _name in _path.Split('/')) {
                Transform _next = null;
                foreach (Transform _child in _current.m_children) {
                    if (_child.name == _name) {
                        _next = _child;
                        break;
                    }
                }
                if (_next == null) {
                    return null;
                }
                _current = _next;
            }
            return _current;
        }

        /// <summary>A copy of the child list, safe against changes while iterating.</summary>
        internal Transform[] Children() {
            return m_children.ToArray();
        }

        internal void CopyLocalPlacement(Transform _source) {
            m_localPosition = _source.m_localPosition;
            m_localRotation = _source.m_localRotation;
            m_localScale = _source.m_localScale;
        }

        /// <summary>Hands placement and links over to a replacing transform (e.g. a RectTransform).</summary>
        internal void MoveTo(Transform _replacement) {
            _replacement.CopyLocalPlacement(this);
            _replacement.m_parent = m_parent;
            if (m_parent != null) {
                m_parent.m_children[m_parent.m_children.IndexOf(this)] = _replacement;
            }
            foreach (Transform _child in m_children) {
                _child.m_parent = _replacement;
                _replacement.m_children.Add(_child);
            }
            m_children.Clear();
            m_parent = null;
        }

        internal override void DestroyNow() {
            Debug.LogError("Can't destroy Transform component of '" + name + "'. Destroy the GameObject instead.");
        }
    }
}
