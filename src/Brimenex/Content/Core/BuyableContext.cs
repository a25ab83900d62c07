using System.Collections.Generic;
using Brimenex.Resources;

namespace Brimenex.Content.Core
{
    /// <summary>
    /// A resource sold for virtual currency: BuyRule takes Cost from the user, checks that the
    /// user holds Requirements, and gives Worth.
    /// </summary>
    public class BuyableContext : ValuableContext
    {
        private ResourceCollection m_cost;

        public BuyableContext(ResourceCollection _cost, ResourceCollection _worth, ResourceCollection _requirements)
            : base(ContextConsts.kTraitBuyable, _worth, _requirements)
        {
            m_cost = _cost;
        }

        public ResourceCollection Cost { get { return m_cost; } }

        protected override Dictionary<string, object> GetData()
        {
            Dictionary<string, object> data = base.GetData();
            data["cost"] = m_cost.ToCountMap();
            return data;
        }
    }
}
