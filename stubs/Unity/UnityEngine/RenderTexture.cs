// Stand-in for Unity's RenderTexture: a render target of a size; cameras render nothing into it,
// so what is read back from it is blank.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        /// <summary>A target of a size; the depth buffer bits make no difference here.</summary>
        public RenderTexture(int _width, int _height, int _depthBits) {
            width = _width;
            height = _height;
        }

        /// <summary>The target that Texture2D.ReadPixels reads from (null: the screen).</summary>
        public static RenderTexture active { get; set; }
    }
}
