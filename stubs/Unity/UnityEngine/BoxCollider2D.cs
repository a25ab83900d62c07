// Stand-in for Unity's BoxCollider2D: a rectangular 2D touch area of a size.
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        public BoxCollider2D() {
            size = Vector2.one;
        }

        public Vector2 size { get; set; }
    }
}
