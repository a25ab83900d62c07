using System;
using System.Collections.Generic;
using System.Linq;

using ValleRia.Actions;
using ValleRia.Application;
using ValleRia.AppStores;
using ValleRia.AppStores.Events;
using ValleRia.Collections;
using ValleRia.Core;
using ValleRia.Events;
using ValleRia.Logging;

using Brimenex.Core;
using Brimenex.Commands;
using Brimenex.Content.Core;
using Brimenex.Resources;
using Brimenex.Events;

using TinyJSON;
using Product = ValleRia.AppStores.Product;

/// <summary>
/// All IAP handling behaviour specific to generik13 should go in this helper class. 
/// 
/// It is used for both the Store and the final IAP delivery. So that whenever an IAP has now successfully been
/// paid, we should check what product has been bought, and then handle the product accordingly.
/// </summary>
public class U13IAPHelper : IEventReceiver
{
    private static readonly U13IAPHelper instance = new U13IAPHelper();

    /// <summary>
    /// A dictionary that maps from resource/product IDs to Product instances.
    /// </summary>
    private IDictionary<string, Product> m_iapProductsByResourceID;

    /// <summary> Flag that determines if purchase results should be handled. </summary>
    private bool m_iapSuccessHandlingEnabled;

    private Store m_store;

    private U13IAPHelper()
    {
        m_iapProductsByResourceID = new Dictionary<string, Product>();
        SW.AppStore.AddListener(this);
        m_store = new Store();
        
        EnableIAPHandling();
    }

    public static U13IAPHelper Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>  Start reacting to known purchase results. </summary>
    public void EnableIAPHandling()
    {
        m_iapSuccessHandlingEnabled = true;
    }

    /// <summary> Stop reacting to purchase results. </summary>
    public void DisableIAPHandling()
    {
        m_iapSuccessHandlingEnabled = false;
    }

    /// <summary>
    /// Request the product object for all known IAPs from the App Store service.
    /// </summary>
    public void RequestIAPInfo()
    {
        this.RequestProductInformation(this.GetIAPsAsProducts());
    }

    /// <summary>
    /// Indicates whether there is currently an ongoing restore purchase operation, so that we 
    /// can tell restore purchase request messages apart from first-time purchase messages.
    /// </summary>
    public bool IsCurrentlyRestoringPurchases
    {
        get
        {
            return SW.AppStore.IsCurrentlyRestoringPurchases;
        }
    }

    /// <summary> Return a list of the game resources that are IAPs. </summary>
    /// <returns>A list of the game resources that are IAPs.</returns>
    public IList<FriendlyGameResource> GetIAPResources()
    {
        return this.GetResourcesByTrait(ContextConsts.kTraitIAP);
    }

    /// <summary> Return the corresponding Product instance for the resource with id _resourceID.  </summary>
    /// <param name="_resourceID">The resource that we want product information for. Must be
    /// the name of a resource that is tagged as a trait_iap resource.
    /// </param>
    /// <returns>Some product instance or null if there is no product info about that resource, or
    /// if the product info has not yet been requested.</returns>
    public Product GetProductFromResourceID(string _resourceID)
    {
        Product product;
        if (!m_iapProductsByResourceID.TryGetValue(_resourceID, out product))
        {
            return null;
        }
        return product;
    }

    /// <summary>
    /// Return a dictionary containing all Products as values and their respective
    /// _resourceID as keys.
    /// 
    /// This is a shallow copy.
    /// </summary>
    /// <returns>A dictionary containing all Products as values and their respective
    /// _resourceID as keys.</returns>
    public IDictionary<string, Product> GetAllProductsByResourceID()
    {
        return new Dictionary<string, Product>(m_iapProductsByResourceID);
    }

    /// <summary>
    /// Called when we have successfully confirmed that the user has paid for some IAP.
    /// </summary>
    /// <param name="_event">The event sent when the IAP succeeded. Includes the payment
    /// receipt.</param>
    public void HandleSuccessfulIAPTransaction(TransactionComplete _event)
    {
        Product product = this.TransactionParamsToProduct(_event.Results.TransactionParams);

        if (product == null)
        {
            Logger.Error("Error when trying to save delivered purchase. Could not create Product instance. Purchase info will not be saved.");
            return;
        }
       
        

        // save the product as already delivered to the player
        SW.AppStore.SaveDeliveredPurchase(product);
       
        CheckForIncompleteIAPs();
    }

    /// <summary>
    /// Check for IAPs made by the user that have not been delivered yet, and deliver the first of them.
    /// </summary>
    public PredicateActionResult CheckForIncompleteIAPs()
    {
        if (this.IsCurrentlyRestoringPurchases)
        {
            return PredicateActionResult.Finished;
        }
        
        IList<PurchaseInfo> unhandledOriginalPurchasesInfos = this.GetUndeliveredPurchases();

        Logger.Info("Checking for undelivered IAPs. Left to execute: " + unhandledOriginalPurchasesInfos.Dump());

        if (unhandledOriginalPurchasesInfos.Count == 0)
        {
            return PredicateActionResult.Finished;
        }

        var purchaseInfo = unhandledOriginalPurchasesInfos[0];
        
        Product product = purchaseInfo.ProductObj;
        
        GameResource resource = this.GetProductResource(product);
        
        if (Luminus.Instance.UserHasResource(resource.Name)) {
            SW.AppStore.SaveDeliveredPurchase(product);
            return PredicateActionResult.Finished;
         } 

        DispatchHelper<TransactionComplete>.ListenOnce(LuminusDispatchProxy.Instance, _ev =>
        {
            if (_ev.Success) {
                U13Analytics.Instance.IAPPurchased(resource.Name, product, string.Empty, purchaseInfo.IsRestoredPurchase);
            }
        });
        U13Analytics.Instance.AttemptingUndeliveredIAPPurchased(resource.Name, product);
        U13BrimenexHelper.Instance.ExecuteBuyIAPRule(product.ProductId, product.Receipt, product.Price, string.Empty, product.CurrencyCode);
        return PredicateActionResult.Finished;
    }
    public void RestoreIAPs()
    {
    }

    /// <summary> Return the resource that represents the given product.
    /// </summary>
    /// <param name="_product"></param>
    /// <returns></returns>
    private GameResource GetProductResource(Product _product)
    {
        return StoreUtils.GetProductResource(_product);
    }
    /// <summary> Get a list of all IAP purchases that have not been delivered to the user. </summary>
    /// <returns>A list of purchases that have been made by the user, but have not yet been delivered to the user.</returns>
    private IList<PurchaseInfo> GetUndeliveredPurchases()
    {
        IList<PurchaseInfo> unsavedPurchases = SW.AppStore.UndeliveredPurchases;

        return unsavedPurchases.Where(delegate(PurchaseInfo info)
        {
            GameResource gameResource = this.GetProductResource(info.ProductObj);
            if (U13BrimenexHelper.Instance.IsResourceNonConsumable(gameResource.Name))
            {
                // if this IAP info is from a non-consumable product,
                // only include it in the returned list if the IAP
                // has not already been delivered.
                bool featureUnlocked = U13BrimenexHelper.Instance.IsFeatureUnlocked(gameResource.Name);
                return !featureUnlocked;
            }
            else
            {
                return true;
            }
        }).ToList();
    }
    /// <summary> Convert an IAP transaction result into a Product object. At the moment, this is used
    /// mostly to make it easy to run the normal processing of IAP based on whatever IAP has been
    /// completed.
    /// </summary>
    /// <param name="_params">The result of an IAP transaction. Contains receipt and all is needed
    /// to construct a Product instance.
    /// </param>
    /// <returns>A product instance that represents the product purcheased by the user. Can be
    /// null if there was an error constructing the instance.
    /// This can then be passed to the SW.AppStore to tell the service that the IAP has been
    /// delivered to the user.
    /// </returns>
    private Product TransactionParamsToProduct(TransactionParams _params)
    {
        try
        {
            IDictionary<string, string> rawParams = _params.raw_params;
            string resourceID = _params.resourceList[0];
            Product dummyProduct = this.GetProductFromResourceID(resourceID);

            string receipt = rawParams["receipt-data"];
            Product product = new Product(dummyProduct.IsConsumable, dummyProduct.ProductId, 
                dummyProduct.Price, dummyProduct.LocalizedPrice, dummyProduct.CurrencyCode, receipt); 
            return product;
        }
        catch (Exception ex)
        {
            Logger.Error("Caught exception when trying to convert transaction params to a Product instance: " + ex);
            return null;
        }
    }
    /// <summary>
    /// Convert our IAP resources to Products, ie. structures that are the way that the AppStore system
    /// generik13 has been designed to work with.
    /// </summary>
    /// <returns>A list of Products that correspond to all the IAP resources defined in the game.</returns>
    private IList<Product> GetIAPsAsProducts()
    {
        List<Product> products = new List<Product>();

        foreach (FriendlyGameResource resource in this.GetIAPResources())
        {
            bool isConsumable = resource.HasTrait(ContextConsts.kTraitConsumable);
            
            products.Add(new Product(isConsumable, resource.IAPID));
        }

        return products;
    }
    /// <summary>
    /// Request data and price for all the given Products. 
    /// </summary>
    /// <param name="_products"></param>
    private void RequestProductInformation(IList<Product> _products)
    {
        if (_products.Count == 0)
        {
            Logger.Info("Product list is empty, will not request product information");
            return;
        }

        Logger.Info(this + "<color=#12dd12> Requesting information for the following IAPs: " + (_products.ToList()).ConvertAll<string>(item => item.ProductId).Dump() + "</color>");
            
        SW.AppStore.RequestProductInformation(_products);
    }

    /// <summary> Return all game resources with the given trait. </summary>
    /// <param name="_trait"></param>
    /// <returns></returns>
    private IList<FriendlyGameResource> GetResourcesByTrait(string _trait)
    {
        List<GameResource> resources = Luminus.Instance.ResourceMgr.GetResourcesByTrait(_trait);

        return resources.ConvertAll<FriendlyGameResource>(item => new FriendlyGameResource(item));
    }

    /// <summary>
    /// Store the given Products that match our IAP resources, keyed by resource name.
    /// </summary>
    /// <param name="_products"></param>
    private void StoreProductInfo(List<Product> _products)
    {
        foreach (FriendlyGameResource resource in this.GetIAPResources())
        {
            if (String.IsNullOrEmpty(resource.IAPID))
            {
                continue;
            }

            foreach (Product product in _products)
            {
                if (resource.IAPID == product.ProductId)
                {
                    m_iapProductsByResourceID[resource.Name] = product;
                    break;
                }
            }
        }
    }

    private string GetFullRestoreMessage(string _msg)
    {
        return ValleRia.Localization.Localizer.GetText("msgIAPRestoreHeader") + "\n" + _msg;
    }
    /// <summary> Event handler for a information event that provides Product information to the game.  </summary>
    /// <param name="_event">Event containing all Products asked for.</param>
    private void HandleProductInfoEvent(ProductInformation _event)
    {
        Logger.Info("<color=#12dd12> Received information for the following IAPs: " + (_event.Products).ToList().ConvertAll<string>(item => item.ProductId).Dump() + "</color>");
        
        this.StoreProductInfo(_event.Products);
    }
    /// <summary> Event handler for a purchase result sent from the App store service. </summary>
    /// <param name="_event">Event containing the result of a purchase attempt.</param>
    private void HandlePurchaseResult(PurchaseResult _event)
    {
        SWLogger.Debug("HandlePurchaseResult, m_iapSuccessHandlingEnabled=" + m_iapSuccessHandlingEnabled + ", ev=" + _event);
        
        if (!m_iapSuccessHandlingEnabled)
        {
            return;
        }
        
        if (_event.Success == PurchaseResult.SuccessType.Success)
        {
            m_store.notify(_event);
        }
    }
    /// <summary>
    /// Main event handling method, dispatches the event received to sub methods.
    /// </summary>
    /// <param name="_event"></param>
    public void notify(Event _event)
    {
        // Dispatch based on event types
        Logger.Debug("U13IAPHelper.notify() received event: " + _event);

        if (_event.type == "ProductInformation")
        {
            this.HandleProductInfoEvent((ProductInformation)_event);
        }
        else if (_event.type == "PurchaseResult")
        {
            this.HandlePurchaseResult(_event as PurchaseResult);
        }
    }
}

/// <summary>
/// Extracts the Payload field from a JSON receipt.
/// </summary>
public class TinyJSONIAPReceiptManipulator : IReceiptManipulator
{
    public TinyJSONIAPReceiptManipulator() 
    {
    }
    
    public string ManipulateReceipt(string _receipt) 
    {
        if (_receipt == null)
        {
            return null;
        }
        Variant receiptJson = TinyJSON.JSON.Load(_receipt); 
        return (string)receiptJson["Payload"];              
    }
}
