// Stand-in for TextMesh Pro's TMPro_EventManager: the global event raised when a text is laid out
// again, with the text component as its argument.
namespace TMPro
{
    public static class TMPro_EventManager
    {
        public static readonly FastAction<UnityEngine.Object> TEXT_CHANGED_EVENT = new FastAction<UnityEngine.Object>();
    }
}
