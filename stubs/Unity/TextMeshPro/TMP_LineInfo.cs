// Stand-in for TextMesh Pro's TMP_LineInfo: the first and last character (inclusive) of a line.
namespace TMPro
{
    public struct TMP_LineInfo
    {
        public int firstCharacterIndex;
        public int lastCharacterIndex;
    }
}
