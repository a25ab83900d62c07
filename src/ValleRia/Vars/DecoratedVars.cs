/*
 * Forwards every read, write and existence check to the wrapped store, giving typed-getter
 * subclasses a shared base that works over any IMutableVars.
 */
using ValleRia.Logging;
using System;

namespace ValleRia.Vars {
    public class DecoratedVars : IMutableVars {
        private IMutableVars m_vars;

        public DecoratedVars(IMutableVars _vars) {
            m_vars = _vars;
        }

        public object GetVar(string _id) {
            return m_vars.GetVar(_id);
        }

        public object GetVar(string _id, object _fallback) {
            return m_vars.GetVar(_id, _fallback);
        }

        public bool VarExists(string _id) {
            return m_vars.VarExists(_id);
        }

        public void AddVar(string _id, object _var) {
            m_vars.AddVar(_id, _var);
        }

        public bool RemoveVar(string _id) {
            return m_vars.RemoveVar(_id);
        }

        /// <summary>
        /// A value of the wrong type, for example a boxed int read as long, raises
        /// InvalidCastException, which is logged and rethrown.
        /// </summary>
        public T GetVar<T>(string _id) {
            try {
                object var = m_vars.GetVar(_id);
                return (T)var;
            } catch (InvalidCastException e) {
                Logger.Error("Invalid type for var:" + _id);
                throw e;
            }
        }

        /// <summary>
        /// The fallback is returned when the id is missing; a present value is cast as it is
        /// stored, so a boxed int read as short still throws.
        /// </summary>
        public T GetVar<T>(string _id, T _fallback) {
            try {
                object var = m_vars.GetVar(_id, _fallback);
                return (T)var;
            } catch (InvalidCastException e) {
                Logger.Error("Invalid type for var:" + _id);
                throw e;
            }
        }
    }
}
