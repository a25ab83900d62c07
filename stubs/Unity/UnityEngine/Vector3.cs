// Stand-in for Unity's Vector3: a 3D vector with the arithmetic Unity gives it.
using System;

namespace UnityEngine
{
    public struct Vector3 : IEquatable<Vector3>
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float _x, float _y, float _z) {
            x = _x;
            y = _y;
            z = _z;
        }

        public Vector3(float _x, float _y) : this(_x, _y, 0f) { }

        /// <summary>
        /// Unity also has down, left and back; this stub declares only these five.
        /// </summary>
        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

        /// <summary>
        /// Unity also gives sqrMagnitude, normalized, Dot and Distance; this stub declares none of
        /// them.
        /// </summary>
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 Cross(Vector3 _a, Vector3 _b) {
            return new Vector3(_a.y * _b.z - _a.z * _b.y, _a.z * _b.x - _a.x * _b.z, _a.x * _b.y - _a.y * _b.x);
        }

        public static Vector3 Scale(Vector3 _a, Vector3 _b) {
            return new Vector3(_a.x * _b.x, _a.y * _b.y, _a.z * _b.z);
        }

        public static Vector3 operator +(Vector3 _a, Vector3 _b) { return new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z); }
        public static Vector3 operator -(Vector3 _a, Vector3 _b) { return new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z); }
        public static Vector3 operator -(Vector3 _a) { return new Vector3(-_a.x, -_a.y, -_a.z); }
        public static Vector3 operator *(Vector3 _a, float _d) { return new Vector3(_a.x * _d, _a.y * _d, _a.z * _d); }
        public static Vector3 operator *(float _d, Vector3 _a) { return _a * _d; }
        public static Vector3 operator /(Vector3 _a, float _d) { return new Vector3(_a.x / _d, _a.y / _d, _a.z / _d); }

        // Equal when closer than 1e-5, as in Unity.
        public static bool operator ==(Vector3 _a, Vector3 _b) { return (_a - _b).magnitude < 1e-5f; }
        public static bool operator !=(Vector3 _a, Vector3 _b) { return !(_a == _b); }

        public static implicit operator Vector2(Vector3 _v) { return new Vector2(_v.x, _v.y); }
        public static implicit operator Vector3(Vector2 _v) { return new Vector3(_v.x, _v.y, 0f); }

        public bool Equals(Vector3 _other) {
            return x.Equals(_other.x) && y.Equals(_other.y) && z.Equals(_other.z);
        }

        public override bool Equals(object _other) {
            return _other is Vector3 && Equals((Vector3)_other);
        }

        public override int GetHashCode() {
            return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
        }

        public override string ToString() {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }
}
