// Stand-in for Unity's Quaternion: rotations with Unity's Euler convention (degrees, applied
// about z, then x, then y).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Products compose rotations right to left, so Euler's y·x·z product applies z first.
    /// eulerAngles reads the angles back from rotation-matrix entries scaled by 2/|q|², so
    /// quaternions that are not of unit length still give the same angles.
    /// </summary>
    public struct Quaternion : IEquatable<Quaternion>
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float _x, float _y, float _z, float _w) {
            x = _x;
            y = _y;
            z = _z;
            w = _w;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public static Quaternion Euler(float _x, float _y, float _z) {
            return AboutAxis(_y, Vector3.up) * AboutAxis(_x, Vector3.right) * AboutAxis(_z, Vector3.forward);
        }

        public static Quaternion Euler(Vector3 _euler) {
            return Euler(_euler.x, _euler.y, _euler.z);
        }

        private static Quaternion AboutAxis(float _degrees, Vector3 _unitAxis) {
            double _half = _degrees * Mathf.Deg2Rad * 0.5;
            float _s = (float)Math.Sin(_half);
            return new Quaternion(_unitAxis.x * _s, _unitAxis.y * _s, _unitAxis.z * _s, (float)Math.Cos(_half));
        }

        /// <summary>Euler angles in degrees, each in 0..360, read back in the order Euler applies them.</summary>
        public Vector3 eulerAngles {
            get {
                // Entries of the rotation matrix; with R = Ry * Rx * Rz, m12 = -sin(x).
                float _n = Dot(this, this);
                float _s = _n > 0f ? 2f / _n : 0f;
                double _m12 = _s * (y * z - w * x);
                double _ex = Math.Asin(Math.Max(-1.0, Math.Min(1.0, -_m12)));
                double _ey, _ez;
                if (Math.Abs(_m12) < 0.9999) {
                    _ey = Math.Atan2(_s * (x * z + w * y), 1f - _s * (x * x + y * y));
                    _ez = Math.Atan2(_s * (x * y + w * z), 1f - _s * (x * x + z * z));
                }
                else {
                    // Gimbal lock: the z turn folds into y.
                    _ey = Math.Atan2(-_s * (x * z - w * y), 1f - _s * (y * y + z * z));
                    _ez = 0.0;
                }
                return new Vector3(Wrap(_ex), Wrap(_ey), Wrap(_ez));
            }
            set { this = Euler(value); }
        }

        private static float Wrap(double _radians) {
            float _degrees = Mathf.Repeat((float)(_radians * Mathf.Rad2Deg), 360f);
            // Repeat can round a tiny negative angle up to exactly 360; mapping that to 0 keeps
            // every angle below 360.
            return _degrees >= 360f ? 0f : _degrees;
        }

        private static float Dot(Quaternion _a, Quaternion _b) {
            return _a.x * _b.x + _a.y * _b.y + _a.z * _b.z + _a.w * _b.w;
        }

        public static Quaternion Inverse(Quaternion _q) {
            float _n = Dot(_q, _q);
            return _n > 0f ? new Quaternion(-_q.x / _n, -_q.y / _n, -_q.z / _n, _q.w / _n) : identity;
        }

        public static Quaternion operator *(Quaternion _a, Quaternion _b) {
            return new Quaternion(
                _a.w * _b.x + _a.x * _b.w + _a.y * _b.z - _a.z * _b.y,
                _a.w * _b.y + _a.y * _b.w + _a.z * _b.x - _a.x * _b.z,
                _a.w * _b.z + _a.z * _b.w + _a.x * _b.y - _a.y * _b.x,
                _a.w * _b.w - _a.x * _b.x - _a.y * _b.y - _a.z * _b.z);
        }

        public static Vector3 operator *(Quaternion _q, Vector3 _v) {
            // v' = v + 2w(u x v) + 2u x (u x v), with u the vector part.
            Vector3 _u = new Vector3(_q.x, _q.y, _q.z);
            Vector3 _t = Vector3.Cross(_u, _v) * 2f;
            return _v + _t * _q.w + Vector3.Cross(_u, _t);
        }

        // Equal when they rotate alike, as in Unity.
        public static bool operator ==(Quaternion _a, Quaternion _b) { return Dot(_a, _b) > 0.999999f; }
        public static bool operator !=(Quaternion _a, Quaternion _b) { return !(_a == _b); }

        public bool Equals(Quaternion _other) {
            return x.Equals(_other.x) && y.Equals(_other.y) && z.Equals(_other.z) && w.Equals(_other.w);
        }

        public override bool Equals(object _other) {
            return _other is Quaternion && Equals((Quaternion)_other);
        }

        public override int GetHashCode() {
            return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
        }

        public override string ToString() {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
        }
    }
}
