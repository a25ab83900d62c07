// Stand-in for Unity's Font: a named font asset with the material its glyphs are drawn with.
namespace UnityEngine
{
    public class Font : Object
    {
        internal Font() {
            material = new Material();
        }

        public Material material { get; set; }
    }
}
