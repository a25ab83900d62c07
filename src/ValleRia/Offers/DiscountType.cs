namespace ValleRia.Offers
{
    /// <summary>
    /// How an offer's discount is shown: as an amount off, or relative to the original price.
    /// </summary>
    public enum DiscountType
    {
        ABSOLUTE,
        RELATIVE
    }
}
