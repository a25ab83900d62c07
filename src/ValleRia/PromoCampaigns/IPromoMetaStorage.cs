namespace ValleRia.PromoCampaigns
{
    /// <summary>
    /// Stores the promotions' meta and marks promo events complete.
    /// </summary>
    public interface IPromoMetaStorage
    {
        void AddMeta(string _id, AbstractPromoMeta _meta);

        void MarkPromoComplete(string _id);
    }
}
