using System;
using System.Collections.Generic;
using ValleRia.Logging;
using ValleRia.Utils;

namespace ValleRia.PromoCampaigns
{
    /// <summary>
    /// Turns a promo meta into a string for storage and back: its kind and values as a URL query.
    /// </summary>
    public static class PromoUtils
    {
        public const string TYPE_KEY = "type";

        /// <returns>The serialized meta, or null when it cannot be serialized.</returns>
        public static string SerializeMeta(AbstractPromoMeta _meta)
        {
            try
            {
                Dictionary<string, string> values = new Dictionary<string, string>(_meta.Values);
                values[TYPE_KEY] = _meta.Type;
                return values.ToQueryString();
            }
            catch (Exception e)
            {
                Logger.Error("Cannot serialize promo meta " + _meta + ": " + e);
                return null;
            }
        }

        /// <returns>The values of a serialized meta, its kind under "type"; null when it cannot be read.</returns>
        public static IDictionary<string, string> UnserializeMeta(string _serialized)
        {
            try
            {
                return _serialized.ToQueryDictionary();
            }
            catch (Exception e)
            {
                Logger.Error("Cannot unserialize promo meta '" + _serialized + "': " + e);
                return null;
            }
        }
    }
}
