using System.Collections.Generic;
using Brimenex.Resources;
using ValleRia.Serialization;

namespace Brimenex.Content.Core
{
    /// <summary>
    /// A resource the user may collect for free once the Requirements are held: CollectRule
    /// gives Worth. The contexts that give Worth for a price (buyable, iap) build on it.
    /// </summary>
    public class ValuableContext : AbstractResourceContextInfo
    {
        private ResourceCollection m_worth;
        private ResourceCollection m_requirements;

        public ValuableContext(ResourceCollection _worth, ResourceCollection _requirements)
            : this(ContextConsts.kTraitValuable, _worth, _requirements)
        {
        }

        protected ValuableContext(string _trait, ResourceCollection _worth, ResourceCollection _requirements)
            : base(_trait)
        {
            m_worth = _worth;
            m_requirements = _requirements;
        }

        public ResourceCollection Worth { get { return m_worth; } }
        public ResourceCollection Requirements { get { return m_requirements; } }

        public override SerializationData GetSerializationData()
        {
            return new SerializationData(GetData());
        }

        /// <summary>
        /// The object the trait's parser reads.
        /// </summary>
        protected virtual Dictionary<string, object> GetData()
        {
            return new Dictionary<string, object>
            {
                {"worth", m_worth.ToCountMap()},
                {"requirements", m_requirements.ToCountMap()}
            };
        }
    }
}
