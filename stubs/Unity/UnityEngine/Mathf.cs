// Stand-in for Unity's Mathf: float maths on top of System.Math.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Mathf also has float Min, Max, Clamp and more; only these members are here.
    /// </summary>
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Abs(float _f) { return Math.Abs(_f); }
        public static int Min(int _a, int _b) { return _a < _b ? _a : _b; }
        public static float Sqrt(float _f) { return (float)Math.Sqrt(_f); }
        public static float Pow(float _f, float _p) { return (float)Math.Pow(_f, _p); }
        public static float Ceil(float _f) { return (float)Math.Ceiling(_f); }

        public static float Clamp01(float _value) {
            return _value < 0f ? 0f : _value > 1f ? 1f : _value;
        }

        public static float Lerp(float _a, float _b, float _t) {
            return _a + (_b - _a) * Clamp01(_t);
        }

        /// <summary>The value wrapped into 0..length.</summary>
        public static float Repeat(float _t, float _length) {
            return Math.Min(Math.Max(_t - (float)Math.Floor(_t / _length) * _length, 0f), _length);
        }
    }
}
