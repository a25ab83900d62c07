namespace Brimenex.Content.Core
{
    /// <summary>
    /// Trait names of the catalogue. A trait with a context (buyable, valuable, iap, ...) keeps
    /// its context under the same name.
    /// </summary>
    public static class ContextConsts
    {
        public const string kTraitBuyable = "buyable";
        public const string kTraitValuable = "valuable";
        public const string kTraitIAP = "iap";
        public const string kTraitConsumable = "consumable";
        public const string kTraitNonConsumable = "non-consumable";
        public const string kTraitDownloadable = "downloadable";
        public const string kTraitExpiringAccess = "expiring-access";
    }
}
