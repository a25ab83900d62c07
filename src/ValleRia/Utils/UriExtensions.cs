/*
 * Converts between key/value pairs and URL query strings, percent-escaping each key and value on
 * the way out and unescaping them on the way back in.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ValleRia.Utils {
    public static class UriExtensions {
        /// <summary>
        /// Joins "key=value" pairs with '&amp;'; for example ("a b","1") and ("c","x&amp;y") give
        /// "a%20b=1&amp;c=x%26y", and an empty sequence gives "".
        /// </summary>
        public static string ToQueryString(this IEnumerable<KeyValuePair<string, string>> _params) {
            var strBuilder = new StringBuilder();
            foreach (var param in _params) {
                strBuilder.Append(Uri.EscapeDataString(param.Key));
                strBuilder.Append("=");
                strBuilder.Append(Uri.EscapeDataString(param.Value));
                strBuilder.Append("&");
            }

            // Remove trailing '&'.
            if (strBuilder.Length > 0)
                strBuilder.Length = strBuilder.Length - 1;

            return strBuilder.ToString();
        }

        #region From Unity SDK
        public static IDictionary<string, string> ToQueryDictionary(this string _query) {
            string[] parts;
            // A leading '?' is dropped, so "?a=1" and "a=1" parse alike.
            if (_query.Length > 0 && _query[0] == '?')
                parts = _query.Substring(1).Split(Parts);
            else
                parts = _query.Split(Parts);

            var dict = new Dictionary<string, string>();
            foreach (var part in parts) {
                var pair = part.Split(Pairs);

                // Parts without exactly one '=' are skipped, so "flag" or "a=b=c" add nothing; a
                // repeated key keeps its last value.
                if (pair.Length != 2)
                    continue;

                dict[Uri.UnescapeDataString(pair[0])] = Uri.UnescapeDataString(pair[1]);
            }

            return dict;
        }

        private static char[] Pairs = new char[] { '=' };
        private static char[] Parts = new char[] { '&' };
        #endregion
    }
}
