/*
 * Puts the primitive getters and the list getter behind one object by delegating to a
 * PrimitiveVars and a CollectionVars. All three wrap the same store, so a var added through any of
 * them is visible through the others, and getters follow DecoratedVars: a missing id yields the
 * fallback and a value of another type throws.
 */
using System.Collections.Generic;
using ValleRia.Logging;

namespace ValleRia.Vars {
    public class StandardVars : DecoratedVars, IStandardVars {
        private PrimitiveVars m_primitives;
        private CollectionVars m_collections;

        /// <summary>
        /// The helpers wrap the inner store, not this object, so overriding AddVar or GetVar in a
        /// subclass does not change what the typed getters read.
        /// </summary>
        public StandardVars(IMutableVars _vars) : base(_vars) {
            m_primitives    = new PrimitiveVars(_vars);
            m_collections   = new CollectionVars(_vars);
        }

        #region Primitives
        public short GetShort(string _id, short _fallback = default(short)) {
            return m_primitives.GetShort(_id, _fallback);
        }

        public int GetInt(string _id, int _fallback = default(int)) {
            return m_primitives.GetInt(_id, _fallback);
        }

        public long GetLong(string _id, long _fallback = default(long)) {
            return m_primitives.GetLong(_id, _fallback);
        }

        public float GetFloat(string _id, float _fallback = default(float)) {
            return m_primitives.GetFloat(_id, _fallback);
        }

        public double GetDouble(string _id, double _fallback = default(double)) {
            return m_primitives.GetDouble(_id, _fallback);
        }

        public decimal GetDecimal(string _id, decimal _fallback = default(decimal)) {
            return m_primitives.GetDecimal(_id, _fallback);
        }

        public bool GetBool(string _id, bool _fallback = default(bool)) {
            return m_primitives.GetBool(_id, _fallback);
        }

        public string GetString(string _id, string _fallback = default(string)) {
            return m_primitives.GetString(_id, _fallback);
        }
        #endregion

        #region Collections
        public IList<T> GetVars<T>(string _id) {
            return m_collections.GetVars<T>(_id);
        }
        #endregion
    }
}
