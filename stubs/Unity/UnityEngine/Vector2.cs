// Stand-in for Unity's Vector2: a 2D vector with the arithmetic Unity gives it. The conversions
// to and from Vector3 are declared in Vector3.
using System;

namespace UnityEngine
{
    public struct Vector2 : IEquatable<Vector2>
    {
        public float x;
        public float y;

        public Vector2(float _x, float _y) {
            x = _x;
            y = _y;
        }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }
        public static Vector2 one { get { return new Vector2(1f, 1f); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

        public static Vector2 operator +(Vector2 _a, Vector2 _b) { return new Vector2(_a.x + _b.x, _a.y + _b.y); }
        public static Vector2 operator -(Vector2 _a, Vector2 _b) { return new Vector2(_a.x - _b.x, _a.y - _b.y); }
        /// <summary>
        /// Unity also has float * Vector2, division by a float and unary minus; this stub declares
        /// only vector * float.
        /// </summary>
        public static Vector2 operator *(Vector2 _a, float _d) { return new Vector2(_a.x * _d, _a.y * _d); }

        // Equal when closer than 1e-5, as in Unity.
        public static bool operator ==(Vector2 _a, Vector2 _b) { return (_a - _b).magnitude < 1e-5f; }
        public static bool operator !=(Vector2 _a, Vector2 _b) { return !(_a == _b); }

        public bool Equals(Vector2 _other) {
            return x.Equals(_other.x) && y.Equals(_other.y);
        }

        public override bool Equals(object _other) {
            return _other is Vector2 && Equals((Vector2)_other);
        }

        public override int GetHashCode() {
            return x.GetHashCode() ^ (y.GetHashCode() << 2);
        }

        public override string ToString() {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
        }
    }
}
