// Stand-in for Unity's Color: an RGBA colour of floats in 0..1, with Unity's named colours.
using System;

namespace UnityEngine
{
    public struct Color : IEquatable<Color>
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float _r, float _g, float _b, float _a) {
            r = _r;
            g = _g;
            b = _b;
            a = _a;
        }

        public Color(float _r, float _g, float _b) : this(_r, _g, _b, 1f) { }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
        public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }

        public static Color Lerp(Color _a, Color _b, float _t) {
            _t = Mathf.Clamp01(_t);
            return new Color(_a.r + (_b.r - _a.r) * _t, _a.g + (_b.g - _a.g) * _t, _a.b + (_b.b - _a.b) * _t, _a.a + (_b.a - _a.a) * _t);
        }

        public static bool operator ==(Color _a, Color _b) {
            float _dr = _a.r - _b.r, _dg = _a.g - _b.g, _db = _a.b - _b.b, _da = _a.a - _b.a;
            return _dr * _dr + _dg * _dg + _db * _db + _da * _da < 9.99999944E-11f;
        }

        public static bool operator !=(Color _a, Color _b) { return !(_a == _b); }

        public bool Equals(Color _other) {
            return r.Equals(_other.r) && g.Equals(_other.g) && b.Equals(_other.b) && a.Equals(_other.a);
        }

        public override bool Equals(object _other) {
            return _other is Color && Equals((Color)_other);
        }

        public override int GetHashCode() {
            return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1);
        }

        public override string ToString() {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }
}
