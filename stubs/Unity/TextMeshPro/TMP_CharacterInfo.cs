// Stand-in for TextMesh Pro's TMP_CharacterInfo: one laid-out character and where its quad sits.
using UnityEngine;

namespace TMPro
{
    public struct TMP_CharacterInfo
    {
        public bool isVisible;
        public int materialReferenceIndex;
        public int vertexIndex;
        public Vector3 bottomLeft;
        public Vector3 topRight;
    }
}
