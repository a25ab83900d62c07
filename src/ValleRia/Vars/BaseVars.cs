/*
 * Dictionary-backed store of named values of any type, the innermost store that decorators forward
 * to.
 */
using System;
using System.Collections.Generic;

namespace ValleRia.Vars {
    public class BaseVars : IMutableVars {
        private IDictionary<string, object> m_vars;

        public BaseVars() {
            m_vars = new Dictionary<string, object>();
        }

        public object GetVar(string _id) {
            return GetVar(_id, null);
        }

        /// <summary>
        /// The fallback is returned only when the id is absent; a stored null comes back as null.
        /// </summary>
        public object GetVar(string _id, object _fallback) {
            object ret;
            if (!m_vars.TryGetValue(_id, out ret)) {
                ret = _fallback;
            }
            return ret;
        }

        /// <summary>
        /// Any failed cast, including unboxing a missing entry into a value type such as int, is
        /// rethrown as ArgumentException naming the id and value.
        /// </summary>
        public T GetVar<T>(string _id) {
            try {
                return (T)GetVar(_id);
            } catch (Exception) {
                throw new ArgumentException("Cannot cast var with id: " + _id + " (" + GetVar(_id) + ") to type: " + typeof(T));
            }
        }

        public T GetVar<T>(string _id, object _fallback) {
            return (T)GetVar(_id, _fallback);
        }

        public bool VarExists(string _id) {
            return m_vars.ContainsKey(_id);
        }

        public bool VarExists<T>(string _id) {
            // A stored null is never reported as T, since 'is' is false for null.
            return m_vars.ContainsKey(_id) && m_vars[_id] is T;
        }

        public void AddVar(string _id, object _var) {
            m_vars[_id] = _var;
        }

        public bool RemoveVar(string _id) {
            return m_vars.Remove(_id);
        }
    }
}
