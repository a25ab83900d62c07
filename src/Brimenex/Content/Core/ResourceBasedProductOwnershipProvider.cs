using Brimenex.Core;
using Brimenex.Resources;
using ValleRia.AppStores;

namespace Brimenex.Content.Core
{
    /// <summary>
    /// Tells the app store whether the user already owns what a store product grants: the product
    /// belongs to the catalogue resource whose iap context names it, and a non-consumable one is
    /// owned once the user's state holds that resource.
    /// </summary>
    public class ResourceBasedProductOwnershipProvider : IProductOwnershipProvider
    {
        public bool IsProductOwned(Product _product)
        {
            foreach (GameResource resource in Luminus.Instance.ResourceMgr.GetResourcesByTrait(ContextConsts.kTraitIAP))
            {
                FriendlyGameResource friendly = new FriendlyGameResource(resource);
                if (friendly.IAPID == _product.ProductId)
                {
                    return !friendly.IsConsumable() && Luminus.Instance.UserHasResource(resource.Name);
                }
            }
            return false;
        }
    }
}
