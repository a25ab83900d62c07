// Stand-in for Unity's Time: follows the wall clock. The player loop starts each frame with
// BeginFrame, which takes the frame's time; realtimeSinceStartup reads the clock directly.
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        private static readonly Stopwatch s_clock = Stopwatch.StartNew();

        /// <summary>Seconds since startup at the start of this frame.</summary>
        public static float time { get; private set; }

        public static int frameCount { get; private set; }

        public static float realtimeSinceStartup { get { return (float)s_clock.Elapsed.TotalSeconds; } }

        internal static void BeginFrame() {
            time = realtimeSinceStartup;
            frameCount++;
        }
    }
}
