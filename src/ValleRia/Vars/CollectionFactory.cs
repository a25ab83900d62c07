/*
 * Builds typed one- and two-dimensional collections from delimited text by handing the content to
 * StringUtils.Split with the element type named in the node's parameters. Create answers only the
 * var types "array" and "array2D" and returns null otherwise, which lets a CompositeFactory try
 * its next child. Parameters come from the dictionary the parser fills from node attributes:
 * "type" picks the element type (default "string"), "delimiter" the separator for arrays (default
 * ","), and "delimiter1" and "delimiter2" the two separators for 2D arrays (defaults "|" and ",").
 */
using System;
using System.Collections.Generic;
using ValleRia.Utils;
using ValleRia.Utils.String;

namespace ValleRia.Vars {
    /// <summary>
    /// Factory to parse arrays, lists and other collections
    /// </summary>
    public class CollectionFactory : IVarEntryFactory {
        public const string kParamItemType = "type";
        public const string kParamDelimiter = "delimiter";
        public const string kParamDelimiter1 = "delimiter1"; //first delimiter for 2D arrays, etc
        public const string kParamDelimiter2 = "delimiter2"; //second delimiter for 2D arrays, etc
        public const string DEFAULT_DELIMITER = ",";
        public const string DEFAULT_DELIMITER1 = "|"; //first delimiter for 2D arrays, etc
        public const string DEFAULT_DELIMITER2 = ","; //second delimiter for 2D arrays, etc

        public CollectionFactory() {
        }

        /// <summary>
        /// Var type names are matched case-sensitively, so "Array" falls through to null.
        /// </summary>
        public object Create(string _varType, string _content, IDictionary<string, object> _params) {
            if (_varType == "array") {
                return CreateArray(_content, _params);
            } else if (_varType == "array2D") {
                return CreateArray2D(_content, _params);
            }

            return null;
        }

        /// <summary>
        /// For example content "1,2,3" with type="int" and no delimiter parameter is split on ","
        /// into int elements, with RemoveEmptyEntries passed to Split.
        /// </summary>
        private object CreateArray(string _content, IDictionary<string, object> _params) {
            string delimiter = GetDelimiter(_params);
            string itemType = GetItemType(_params);

            Console.WriteLine(" ------- CreateArray, del=" + delimiter + ", type=" + itemType);

            // Element type names are matched exactly; any name outside these eight, such as "Int"
            // or "byte", makes the method return null.
            if (itemType == "short")
                return StringUtils.Split<short>(_content, delimiter, StringSplitOptions.RemoveEmptyEntries);
            else if (itemType == "int")
                return StringUtils.Split<int>(_content, delimiter, StringSplitOptions.RemoveEmptyEntries);
            else if (itemType == "long")
                return StringUtils.Split<long>(_content, delimiter, StringSplitOptions.RemoveEmptyEntries);
            else if (itemType == "float")
                return StringUtils.Split<float>(_content, delimiter, StringSplitOptions.RemoveEmptyEntries);
            else if (itemType == "double")
                return StringUtils.Split<double>(_content, delimiter, StringSplitOptions.RemoveEmptyEntries);
            else if (itemType == "string")
                return StringUtils.Split<string>(_content, delimiter, StringSplitOptions.RemoveEmptyEntries);
            else if (itemType == "decimal")
                return StringUtils.Split<decimal>(_content, delimiter, StringSplitOptions.RemoveEmptyEntries);
            else if (itemType == "bool")
                return StringUtils.Split<bool>(_content, delimiter, StringSplitOptions.RemoveEmptyEntries);

            return null;
        }

        /// <summary>
        /// Takes the same element type names as CreateArray but splits with two separators, First
        /// from "delimiter1" and Second from "delimiter2"; with defaults, "1,2|3,4" uses "|" as the
        /// first separator and "," as the second.
        /// </summary>
        private object CreateArray2D(string _content, IDictionary<string, object> _params) {
            var delimiters = GetDelimiters2D(_params);
            string itemType = GetItemType(_params);

            if (itemType == "short")
                return StringUtils.Split<short>(_content, delimiters.First, delimiters.Second, StringSplitOptions.RemoveEmptyEntries);
            else if (itemType == "int")
                return StringUtils.Split<int>(_content, delimiters.First, delimiters.Second, StringSplitOptions.RemoveEmptyEntries);
            else if (itemType == "long")
                return StringUtils.Split<long>(_content, delimiters.First, delimiters.Second, StringSplitOptions.RemoveEmptyEntries);
            else if (itemType == "float")
                return StringUtils.Split<float>(_content, delimiters.First, delimiters.Second, StringSplitOptions.RemoveEmptyEntries);
            else if (itemType == "double")
                return StringUtils.Split<double>(_content, delimiters.First, delimiters.Second, StringSplitOptions.RemoveEmptyEntries);
            else if (itemType == "string")
                return StringUtils.Split<string>(_content, delimiters.First, delimiters.Second, StringSplitOptions.RemoveEmptyEntries);
            else if (itemType == "decimal")
                return StringUtils.Split<decimal>(_content, delimiters.First, delimiters.Second, StringSplitOptions.RemoveEmptyEntries);
            else if (itemType == "bool")
                return StringUtils.Split<bool>(_content, delimiters.First, delimiters.Second, StringSplitOptions.RemoveEmptyEntries);

            return null;
        }

        /// <summary>
        /// A parameter that is present but not a string yields null through the 'as' cast rather
        /// than the default.
        /// </summary>
        private string GetDelimiter(IDictionary<string, object> _params) {
            object delimiter;
            if (!_params.TryGetValue(kParamDelimiter, out delimiter))
                delimiter = DEFAULT_DELIMITER;

            return delimiter as string;
        }

        /// <summary>
        /// Each delimiter falls back to its default on its own, so only delimiter1 may be given.
        /// </summary>
        private IPair<string, string> GetDelimiters2D(IDictionary<string, object> _params) {
            object delimiter1;
            if (!_params.TryGetValue(kParamDelimiter1, out delimiter1))
                delimiter1 = DEFAULT_DELIMITER1;

            object delimiter2;
            if (!_params.TryGetValue(kParamDelimiter2, out delimiter2))
                delimiter2 = DEFAULT_DELIMITER2;

            return new Pair<string, string>(delimiter1 as string, delimiter2 as string);
        }

        /// <summary>
        /// Without a "type" parameter elements are kept as strings.
        /// </summary>
        private string GetItemType(IDictionary<string, object> _params) {
            object itemType;
            if (!_params.TryGetValue(kParamItemType, out itemType))
                itemType = "string";

            return itemType as string;
        }
    }
}
