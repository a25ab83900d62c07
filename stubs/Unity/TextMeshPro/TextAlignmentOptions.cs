// Stand-in for TextMesh Pro's TextAlignmentOptions: the alignments the project sets.
namespace TMPro
{
    public enum TextAlignmentOptions
    {
        Center
    }
}
