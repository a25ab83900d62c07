using System.Collections.Generic;

namespace ValleRia.Offers
{
    /// <summary>
    /// The user's offers: the active ones (not expired), the past ones, and their activation.
    /// </summary>
    public interface IOfferMgr : IOfferProvider
    {
        IList<Offer> ActiveOffers { get; }

        IList<Offer> PastOffers { get; }

        IList<Offer> ActiveAndPastOffers { get; }

        Offer GetBestOfferForItem(string _originalItemID);

        bool ItemHasActiveOffer(string _originalItemID);

        bool IsOfferActive(string _offerItemID);

        Offer GetOfferInfo(string _offerItemID);

        bool ActivateOffer(string _offerResourceID);
    }
}
