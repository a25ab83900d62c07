// Stand-in for TextMesh Pro's TextMeshPro: the text component of a scene object, with the sorting
// of its renderer kept as set.
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
        public int sortingOrder;
        public int sortingLayerID;
    }
}
