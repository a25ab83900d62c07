// Stand-in for Unity's MeshRenderer: the renderer that TextMesh draws through.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
