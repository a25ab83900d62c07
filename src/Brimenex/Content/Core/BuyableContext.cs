using System.Collections.Generic;
using Brimenex.Resources;
using ValleRia.Serialization;

namespace Brimenex.Content.Core
{
    /// <summary>
    /// A resource sold for virtual currency: BuyRule takes Cost from the user, checks that the
    /// user holds Requirements, and gives Worth.
    /// </summary>
    public class BuyableContext : AbstractResourceContextInfo
    {
        private ResourceCollection m_cost;
        private ResourceCollection m_worth;
        private ResourceCollection m_requirements;

        public BuyableContext(ResourceCollection _cost, ResourceCollection _worth, ResourceCollection _requirements)
            : base(ContextConsts.kTraitBuyable)
        {
            m_cost = _cost;
            m_worth = _worth;
            m_requirements = _requirements;
        }

        public ResourceCollection Cost { get { return m_cost; } }
        public ResourceCollection Worth { get { return m_worth; } }
        public ResourceCollection Requirements { get { return m_requirements; } }

        public override SerializationData GetSerializationData()
        {
            return new SerializationData(new Dictionary<string, object>
            {
                {"cost", m_cost.ToCountMap()},
                {"worth", m_worth.ToCountMap()},
                {"requirements", m_requirements.ToCountMap()}
            });
        }
    }
}
