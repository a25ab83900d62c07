// Stand-in for Unity's Component: something attached to a GameObject. Its name is the object's
// name, and the GetComponent family asks the object.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }

        public override string name {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        public T GetComponent<T>() {
            return m_gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>() {
            return m_gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>() {
            return m_gameObject.GetComponentInChildren<T>();
        }

        /// <summary>Removes this component; a script gets OnDisable and OnDestroy first.</summary>
        internal override void DestroyNow() {
            if (m_destroyed) {
                return;
            }
            MonoBehaviour _script = this as MonoBehaviour;
            if (_script != null) {
                _script.SendDestroyMessages();
                PlayerLoopRunner.Unregister(_script);
            }
            m_gameObject.Detach(this);
            m_destroyed = true;
        }
    }
}
