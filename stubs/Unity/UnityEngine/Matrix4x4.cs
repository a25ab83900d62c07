// Stand-in for Unity's Matrix4x4: the affine transforms Transform and the scripts build
// (translation, rotation, scale), column vectors as in Unity.
namespace UnityEngine
{
    public struct Matrix4x4
    {
        public float m00, m01, m02, m03;
        public float m10, m11, m12, m13;
        public float m20, m21, m22, m23;
        public float m30, m31, m32, m33;

        public static Matrix4x4 identity {
            get {
                Matrix4x4 _m = new Matrix4x4();
                _m.m00 = _m.m11 = _m.m22 = _m.m33 = 1f;
                return _m;
            }
        }

        public static Matrix4x4 Translate(Vector3 _v) {
            Matrix4x4 _m = identity;
            _m.m03 = _v.x;
            _m.m13 = _v.y;
            _m.m23 = _v.z;
            return _m;
        }

        public static Matrix4x4 Scale(Vector3 _v) {
            Matrix4x4 _m = identity;
            _m.m00 = _v.x;
            _m.m11 = _v.y;
            _m.m22 = _v.z;
            return _m;
        }

        public static Matrix4x4 Rotate(Quaternion _q) {
            float _x = _q.x, _y = _q.y, _z = _q.z, _w = _q.w;
            Matrix4x4 _m = identity;
            _m.m00 = 1f - 2f * (_y * _y + _z * _z);
            _m.m01 = 2f * (_x * _y - _w * _z);
            _m.m02 = 2f * (_x * _z + _w * _y);
            _m.m10 = 2f * (_x * _y + _w * _z);
            _m.m11 = 1f - 2f * (_x * _x + _z * _z);
            _m.m12 = 2f * (_y * _z - _w * _x);
            _m.m20 = 2f * (_x * _z - _w * _y);
            _m.m21 = 2f * (_y * _z + _w * _x);
            _m.m22 = 1f - 2f * (_x * _x + _y * _y);
            return _m;
        }

        /// <summary>Translation, rotation and scale, applied to a point as scale first.</summary>
        public static Matrix4x4 TRS(Vector3 _pos, Quaternion _q, Vector3 _s) {
            return Translate(_pos) * Rotate(_q) * Scale(_s);
        }

        public Vector3 MultiplyPoint3x4(Vector3 _p) {
            return new Vector3(
                m00 * _p.x + m01 * _p.y + m02 * _p.z + m03,
                m10 * _p.x + m11 * _p.y + m12 * _p.z + m13,
                m20 * _p.x + m21 * _p.y + m22 * _p.z + m23);
        }

        /// <summary>
        /// This indexer is read-only in this stub, while Unity's Matrix4x4 indexer also has a
        /// setter, so code that assigns m[row, column] builds against Unity but not against this
        /// stub.
        /// </summary>
        public float this[int _row, int _column] {
            get {
                switch (_row * 4 + _column) {
                    case 0: return m00; case 1: return m01; case 2: return m02; case 3: return m03;
                    case 4: return m10; case 5: return m11; case 6: return m12; case 7: return m13;
                    case 8: return m20; case 9: return m21; case 10: return m22; case 11: return m23;
                    case 12: return m30; case 13: return m31; case 14: return m32; case 15: return m33;
                    default: throw new System.IndexOutOfRangeException("Invalid matrix index");
                }
            }
        }

        public static Matrix4x4 operator *(Matrix4x4 _a, Matrix4x4 _b) {
            float[] _r = new float[16];
            for (int i = 0; i < 4; i++) {
                for (int j = 0; j < 4; j++) {
                    _r[i * 4 + j] = _a[i, 0] * _b[0, j] + _a[i, 1] * _b[1, j] + _a[i, 2] * _b[2, j] + _a[i, 3] * _b[3, j];
                }
            }
            Matrix4x4 _m;
            _m.m00 = _r[0]; _m.m01 = _r[1]; _m.m02 = _r[2]; _m.m03 = _r[3];
            _m.m10 = _r[4]; _m.m11 = _r[5]; _m.m12 = _r[6]; _m.m13 = _r[7];
            _m.m20 = _r[8]; _m.m21 = _r[9]; _m.m22 = _r[10]; _m.m23 = _r[11];
            _m.m30 = _r[12]; _m.m31 = _r[13]; _m.m32 = _r[14]; _m.m33 = _r[15];
            return _m;
        }
    }
}
