// Stand-in for Unity's TextMesh (legacy 3D text): keeps what is set on it; a MeshRenderer comes
// with it, as in Unity.
namespace UnityEngine
{
    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public TextMesh() {
            text = string.Empty;
            color = Color.white;
        }

        public string text { get; set; }
        public Font font { get; set; }
        public TextAnchor anchor { get; set; }
        public int fontSize { get; set; }
        public Color color { get; set; }
    }
}
