// Stand-in for Unity's Behaviour: a component that can be switched on and off.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled {
            get { return m_enabled; }
            set {
                if (m_enabled != value) {
                    m_enabled = value;
                    OnEnabledChanged();
                }
            }
        }

        public bool isActiveAndEnabled { get { return m_enabled && gameObject.activeInHierarchy; } }

        internal virtual void OnEnabledChanged() { }
    }
}
