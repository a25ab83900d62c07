using System.Collections.Generic;

namespace ValleRia.PromoCampaigns
{
    /// <summary>
    /// Reads the promotions' meta and which promo events are active or complete.
    /// </summary>
    public interface IPromoMetaProvider
    {
        IList<PromoEvent> ActiveEvents { get; }

        IList<string> CompletedEventIDs { get; }

        IList<string> AllPromoEventIDs { get; }

        IList<string> ActivePromoEventIDs { get; }

        /// <returns>The meta stored under the ID, or null.</returns>
        AbstractPromoMeta GetMeta(string _id);

        T GetMeta<T>(string _id) where T : AbstractPromoMeta;
    }
}
