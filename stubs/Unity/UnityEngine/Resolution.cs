// Stand-in for Unity's Resolution: a display mode.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }
}
