using System.Collections.Generic;

namespace ValleRia.PromoCampaigns
{
    /// <summary>
    /// Creates a promo meta from its unserialized values, by the kind stored under "type".
    /// </summary>
    public static class PromoMetaFactory
    {
        /// <returns>The meta, or null for missing values or an unknown kind.</returns>
        public static AbstractPromoMeta CreateMeta(IDictionary<string, string> _values)
        {
            string type;
            if (_values == null || !_values.TryGetValue(PromoUtils.TYPE_KEY, out type))
            {
                return null;
            }
            Dictionary<string, string> values = new Dictionary<string, string>(_values);
            values.Remove(PromoUtils.TYPE_KEY);
            switch (type)
            {
                case PromoEventMeta.TYPE:
                    return new PromoEventMeta(values);
                default:
                    return null;
            }
        }
    }
}
