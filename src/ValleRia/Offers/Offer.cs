using System;

namespace ValleRia.Offers
{
    /// <summary>
    /// A time-limited offer: the item it discounts, the item bought instead, the kind of discount
    /// and when the offer ends (UTC).
    /// </summary>
    public class Offer
    {
        public readonly string OfferID;
        public readonly string OriginalItemID;
        public readonly string AssociatedItemID;
        public readonly DiscountType DiscountType;
        public readonly DateTime ExpirationDate;

        public Offer(string _offerID, string _originalItemID, string _associatedItemID, DiscountType _discountType, DateTime _expirationDate)
        {
            OfferID = _offerID;
            OriginalItemID = _originalItemID;
            AssociatedItemID = _associatedItemID;
            DiscountType = _discountType;
            ExpirationDate = _expirationDate;
        }

        public override string ToString()
        {
            return string.Format("[Offer: OfferID={0}, OriginalItemID={1}, AssociatedItemID={2}, DiscountType={3}, ExpirationDate={4}]",
                OfferID, OriginalItemID, AssociatedItemID, DiscountType, ExpirationDate);
        }
    }
}
