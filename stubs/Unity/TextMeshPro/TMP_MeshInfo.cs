// Stand-in for TextMesh Pro's TMP_MeshInfo: the mesh of one material and its vertices, four a
// visible character.
using UnityEngine;

namespace TMPro
{
    public struct TMP_MeshInfo
    {
        public Mesh mesh;
        public Vector3[] vertices;
    }
}
