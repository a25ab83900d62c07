using System.Collections.Generic;
using Brimenex.ExpiringAccess;
using ValleRia.Serialization;

namespace Brimenex.Content.Core
{
    /// <summary>
    /// The features a resource unlocks for a time; in data an object of feature IDs to durations
    /// in seconds.
    /// </summary>
    public class ExpiringAccessContext : AbstractResourceContextInfo
    {
        private ExpiringAccessInfoCollection m_info;

        public ExpiringAccessContext(ExpiringAccessInfoCollection _info)
            : base(ContextConsts.kTraitExpiringAccess)
        {
            m_info = _info;
        }

        public ExpiringAccessInfoCollection AllInfo { get { return m_info; } }

        public override SerializationData GetSerializationData()
        {
            Dictionary<string, object> durations = new Dictionary<string, object>();
            foreach (ExpiringAccessInfo info in m_info.AllItems)
            {
                durations[info.FeatureID] = (long)info.Duration.TotalSeconds;
            }
            return new SerializationData(durations);
        }
    }
}
