// Stand-in for Unity's Rect: an axis-aligned 2D rectangle given by position and size.
namespace UnityEngine
{
    /// <summary>
    /// Only position and size, without Unity's edge, centre or Contains members.
    /// </summary>
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float _x, float _y, float _width, float _height) {
            x = _x;
            y = _y;
            width = _width;
            height = _height;
        }

        public Vector2 size { get { return new Vector2(width, height); } }

        public override string ToString() {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
        }
    }
}
