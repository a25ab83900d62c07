using System.Collections.Generic;

namespace ValleRia.PromoCampaigns
{
    /// <summary>
    /// Meta of a promo event, a promotion the user takes part in until it is complete.
    /// </summary>
    public class PromoEventMeta : AbstractPromoMeta
    {
        public const string TYPE = "promo_event";

        public PromoEventMeta(IDictionary<string, string> _values) : base(_values)
        {
        }

        public override string Type
        {
            get { return TYPE; }
        }
    }
}
