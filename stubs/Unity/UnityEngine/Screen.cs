// Stand-in for Unity's Screen: a 720x1280 portrait phone screen at 320 dpi.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
        public static float dpi { get { return 320f; } }

        public static Resolution[] resolutions {
            get { return new Resolution[] { new Resolution { width = width, height = height } }; }
        }
    }
}
