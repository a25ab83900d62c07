/*
 * Turns an expiring-access object into an ExpiringAccessContext with one entry per feature, using
 * the key as the feature ID.
 */
using System;
using System.Collections.Generic;
using Brimenex.ExpiringAccess;

namespace Brimenex.Content.Core.Parser
{
    /// <summary>
    /// "expiring-access": {"feature_id": seconds, ...}; -1 seconds marks a feature without end.
    /// </summary>
    public class ContextParserExpiringAccessJSON : IContextParser
    {
        public string Trait { get { return ContextConsts.kTraitExpiringAccess; } }

        public AbstractResourceContextInfo Parse(IDictionary<string, object> _data)
        {
            ExpiringAccessInfoCollection info = new ExpiringAccessInfoCollection();
            foreach (KeyValuePair<string, object> entry in _data)
            {
                info.Add(entry.Key, new ExpiringAccessInfo(entry.Key, TimeSpan.FromSeconds(Convert.ToDouble(entry.Value))));
            }
            // On the way back, GetSerializationData writes whole seconds, so a fractional 1.5
            // returns as 1.
            return new ExpiringAccessContext(info);
        }
    }
}
