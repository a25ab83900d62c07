// Stand-in for Unity's RectTransform: a Transform with a rectangle of a size around its centre.
// Adding one to a GameObject replaces its plain Transform, as in Unity.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public RectTransform() {
            sizeDelta = new Vector2(100f, 100f);
        }

        public Vector2 sizeDelta { get; set; }

        /// <summary>The rectangle in local space, centred on the origin.</summary>
        public Rect rect {
            get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); }
        }
    }
}
