/*
 * Stores the contexts of one resource keyed by their trait, and serializes them as an object with
 * one entry per trait.
 */
using System.Collections.Generic;
using ValleRia.Serialization;

namespace Brimenex.Content.Core
{
    /// <summary>
    /// All contexts of one resource, one per trait.
    /// </summary>
    public class ResourceContext : ISerializable
    {
        private Dictionary<string, AbstractResourceContextInfo> m_contexts;

        public ResourceContext()
        {
            m_contexts = new Dictionary<string, AbstractResourceContextInfo>();
        }

        public void Add(AbstractResourceContextInfo _info)
        {
            // The key comes from the info's own Trait, so adding a second context with the same
            // trait replaces the first.
            m_contexts[_info.Trait] = _info;
        }

        public AbstractResourceContextInfo Get(string _trait)
        {
            AbstractResourceContextInfo info;
            // A null trait returns null here, which avoids the ArgumentNullException that
            // TryGetValue would throw.
            return _trait != null && m_contexts.TryGetValue(_trait, out info) ? info : null;
        }

        public SerializationData GetSerializationData()
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            foreach (KeyValuePair<string, AbstractResourceContextInfo> entry in m_contexts)
            {
                // The value is the context object itself, not its SerializationData, so each
                // trait's data depends on that context's own GetSerializationData.
                data[entry.Key] = entry.Value;
            }
            return new SerializationData(data);
        }
    }
}
