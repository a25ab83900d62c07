// Stand-in for Unity's TextureFormat: the pixel formats the scripts ask for.
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4
    }
}
