/*
 * Parses single scalar values from node text for the var types short, int, long, float, double and
 * string, returning null for any other type so a composite factory can move on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ValleRia.Vars {
    /// <summary>
    /// A factory to parse primitive types (such as int, string, double etc)
    /// </summary>
    public class PrimitiveFactory : IVarEntryFactory {
        public PrimitiveFactory() {
        }

        /// <summary>
        /// Numbers are trimmed before conversion, while string content keeps its surrounding
        /// whitespace; malformed or out-of-range numbers throw FormatException or
        /// OverflowException.
        /// </summary>
        public object Create(string _varType, string _content, IDictionary<string, object> _params) {
            if (_varType == "short") {
                return Convert.ToInt16(_content.Trim());
            } else if (_varType == "int") {
                return Convert.ToInt32(_content.Trim());
            } else if (_varType == "long") {
                return Convert.ToInt64(_content.Trim());
            } else if (_varType == "float") {
                // Invariant culture makes "1.5" parse the same whatever the current culture's
                // decimal separator.
                return Convert.ToSingle(_content.Trim(), CultureInfo.InvariantCulture);
            } else if (_varType == "double") {
                return Convert.ToDouble(_content.Trim(), CultureInfo.InvariantCulture);
            } else if (_varType == "string") {
                return _content;
            }

            return null;
        }
    }
}
