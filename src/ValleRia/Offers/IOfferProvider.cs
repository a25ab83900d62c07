namespace ValleRia.Offers
{
    /// <summary>
    /// Finds the offer that applies to a purchasable item.
    /// </summary>
    public interface IOfferProvider
    {
        /// <returns>The best active offer for the item, or null.</returns>
        Offer GetOffer(string _purchasableResourceID);

        /// <returns>The item an offer item stands for; the given ID when it is no offer item.</returns>
        string GetOriginalItemID(string _purchasableResourceID);
    }
}
