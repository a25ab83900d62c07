// Stand-in for Unity's Texture: the size of an image; nothing is drawn.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }
}
