// Stand-in for Unity's Input: nobody touches this device, so no key is down.
namespace UnityEngine
{
    public static class Input
    {
        public static bool GetKey(KeyCode _key) {
            return false;
        }
    }
}
