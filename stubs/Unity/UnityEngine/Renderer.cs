// Stand-in for Unity's Renderer: holds the material it would draw with.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public Material sharedMaterial { get; set; }
    }
}
