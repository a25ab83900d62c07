// Stand-in for Unity's Mesh: the vertex positions set on it; nothing is drawn.
namespace UnityEngine
{
    public class Mesh : Object
    {
        private Vector3[] m_vertices = new Vector3[0];

        public Vector3[] vertices {
            get { return (Vector3[])m_vertices.Clone(); }
            set { m_vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }
    }
}
