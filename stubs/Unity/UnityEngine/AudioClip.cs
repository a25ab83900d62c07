// Stand-in for Unity's AudioClip: a named, silent sound asset.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal AudioClip() { }
    }
}
