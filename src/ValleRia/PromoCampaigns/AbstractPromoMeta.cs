/*
 * Keeps a promotion's named string values under a kind that each subclass fixes; the base copies
 * the values it is given, and ToString shows how many values there are, not the values themselves.
 */
using System.Collections.Generic;

namespace ValleRia.PromoCampaigns
{
    /// <summary>
    /// What is known about a promotion: its kind (Type) and its named values.
    /// </summary>
    public abstract class AbstractPromoMeta
    {
        private readonly Dictionary<string, string> m_values;

        protected AbstractPromoMeta(IDictionary<string, string> _values)
        {
            // The copy keeps later changes to the caller's dictionary out of the meta; null gives
            // an empty dictionary.
            m_values = _values != null ? new Dictionary<string, string>(_values) : new Dictionary<string, string>();
        }

        public abstract string Type { get; }

        public IDictionary<string, string> Values
        {
            get { return m_values; }
        }

        public override string ToString()
        {
            return string.Format("[{0}: Type={1}, Values={2}]", GetType().Name, Type, m_values.Count);
        }
    }
}
