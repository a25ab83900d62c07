/*
 * Typed getters over a decorated store, each passing its fallback to the generic GetVar so a
 * missing id yields the fallback, by default 0, false or null.
 */
using ValleRia.Logging;

namespace ValleRia.Vars {
    public class PrimitiveVars : DecoratedVars, IPrimitiveVars {
        public PrimitiveVars(IMutableVars _vars) : base(_vars) {

        }

        /// <summary>
        /// The stored value must be boxed as exactly this type: an int created from type "int" read
        /// here throws InvalidCastException instead of converting.
        /// </summary>
        public short GetShort(string _id, short _fallback = default(short)) {
            return GetVar<short>(_id, _fallback);
        }

        public int GetInt(string _id, int _fallback = default(int)) {
            return GetVar<int>(_id, _fallback);
        }

        public long GetLong(string _id, long _fallback = default(long)) {
            return GetVar<long>(_id, _fallback);
        }

        public float GetFloat(string _id, float _fallback = default(float)) {
            return GetVar<float>(_id, _fallback);
        }

        public double GetDouble(string _id, double _fallback = default(double)) {
            return GetVar<double>(_id, _fallback);
        }

        public decimal GetDecimal(string _id, decimal _fallback = default(decimal)) {
            return GetVar<decimal>(_id, _fallback);
        }

        public bool GetBool(string _id, bool _fallback = default(bool)) {
            return GetVar<bool>(_id, _fallback);
        }

        /// <summary>
        /// A non-string value under the id throws InvalidCastException rather than being turned
        /// into text.
        /// </summary>
        public string GetString(string _id, string _fallback = default(string)) {
            return GetVar<string>(_id, _fallback);
        }
    }
}
