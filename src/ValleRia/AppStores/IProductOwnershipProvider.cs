namespace ValleRia.AppStores
{
    /// <summary>
    /// Tells whether the player already owns what a product grants.
    /// </summary>
    public interface IProductOwnershipProvider
    {
        bool IsProductOwned(Product _product);
    }
}
