// Stand-in for Unity's Bounds: an axis-aligned box given by centre and size.
namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 _center, Vector3 _size) {
            center = _center;
            size = _size;
        }

        public override string ToString() {
            return "Center: " + center + ", Size: " + size;
        }
    }
}
