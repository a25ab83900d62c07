// Stand-in for Unity's Random: a pseudo-random source (System.Random underneath).
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random s_random = new System.Random();

        /// <summary>A float in min..max, both ends included.</summary>
        public static float Range(float _min, float _max) {
            lock (s_random) {
                return _min + (_max - _min) * (float)(s_random.Next(0, 16777217) / 16777216.0);
            }
        }
    }
}
