// Stand-in for Unity's Scene: a handle on a loaded scene, known by its name.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        private readonly string m_name;

        internal Scene(string _name) {
            m_name = _name;
        }

        public string name { get { return m_name; } }
    }
}
