// Stand-in for Unity's Material: a named asset that would hold shader settings; nothing is drawn.
namespace UnityEngine
{
    public class Material : Object
    {
    }
}
