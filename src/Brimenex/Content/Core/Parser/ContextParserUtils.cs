using System.Collections.Generic;

namespace Brimenex.Content.Core.Parser
{
    /// <summary>
    /// Reading helpers for parsed JSON objects.
    /// </summary>
    public static class ContextParserUtils
    {
        /// <summary>
        /// The value under the key, or null when the object or the key is missing.
        /// </summary>
        public static object Get(IDictionary<string, object> _data, string _key)
        {
            object value;
            return _data != null && _data.TryGetValue(_key, out value) ? value : null;
        }
    }
}
