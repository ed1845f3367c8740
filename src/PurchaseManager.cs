/*
 * Wraps Unity IAP: Start registers every shop item purchasable for money as a consumable or
 * non-consumable product, and the store calls OnInitialized, which keeps the controller in static
 * fields. BuyProductID remembers the requested item and starts the purchase; ProcessPurchase then
 * matches the returned product against that item, raises OnPurchaseConsumable and lets the item
 * apply itself. Failures go to the PurchaseFailed event, and a second BuyProductID replaces the
 * remembered item.
 */
using System;

using UnityEngine;
using UnityEngine.Purchasing;

public class PurchaseManager : MonoBehaviour, IStoreListener
{
    private static IStoreController         m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider       m_StoreExtensionProvider;   // The store-specific Purchasing subsystems.

    public static PurchaseManager instance = null;
    public ShopBase shopBase;

    public delegate void OnFailedPurchase(Product product, PurchaseFailureReason failureReason);
    public delegate void OnSuccessPurchase(PurchaseEventArgs args);

    public static event OnSuccessPurchase OnPurchaseConsumable;
    public static event OnFailedPurchase PurchaseFailed;


    public static  bool isInitialized{
        get{ return IsInitialized();}
    }
    
    public static bool isNotInitialized{
        get{ return !IsInitialized();}
    }


    private ScrOb_ShopItem curPurchasedItem;
    
    //-------------------------------------------------------------------------------------------------------
    void Awake()
    {
        // A second instance removes only this component, leaves its GameObject in place, and keeps
        // the first one as instance.
        if(instance!= null)
        {
            Destroy(this);
        return;
        }

        instance = this;
    }


    // Use this for initialization
    void Start()
    {
        InitializePurchasing();
    }

    void OnDisable()
    {
        if(instance != null)
        {
            return;
        }

    }

    /// <summary>
    /// Needs an initialized store; a product that has a receipt counts as purchased.
    /// </summary>
    public static bool IsPurchased(string id)
    {
        Product product = m_StoreController.products.WithID(id);

       

        if(product.hasReceipt )
        {
            return true;
        }
        else
        {
            return  false;
        }

    }

    public void InitializePurchasing()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        var purchasableItems = shopBase.GetPurchasableForMoney();

        if(purchasableItems.Count == 0){
            Debug.LogError("No items in shop base");
        }

        // Each inAppCode must match a product id configured in the store, because BuyProductID and
        // ProcessPurchase look products up by it.
        for(int i = 0; i < purchasableItems.Count; i++){
            if(purchasableItems[i].isConsumable){
                builder.AddProduct(purchasableItems[i].inAppCode, ProductType.Consumable);
            }else{
                builder.AddProduct(purchasableItems[i].inAppCode, ProductType.NonConsumable);
            }
        }
        // Initialization is asynchronous; OnInitialized or OnInitializeFailed reports the result
        // later.
        UnityPurchasing.Initialize (this, builder);
    }

    public static bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void BuyProductID(ScrOb_ShopItem _purchasedItem)
    {
        // Before initialization the request is dropped without any failure event.
        if (IsInitialized())
        {
            Debug.Log("Try to buy: " + _purchasedItem.prefsKey);

            // Stored before InitiatePurchase because ProcessPurchase compares the store's answer
            // against this item.
            curPurchasedItem = _purchasedItem;
            Product product = m_StoreController.products.WithID (curPurchasedItem.inAppCode);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                // An unknown or unavailable product goes through the same failure path as store
                // failures, with ProductUnavailable as the reason.
                OnPurchaseFailed(product,PurchaseFailureReason.ProductUnavailable);
            }
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

    }

    public void OnInitializeFailed(InitializationFailureReason error) {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
        if (String.Equals(args.purchasedProduct.definition.id, curPurchasedItem.inAppCode, StringComparison.Ordinal))
        {
           OnSuccess(args); 
        }else{
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Complete is returned for matched and unmatched products alike, so the store finishes the
        // transaction either way.
        return PurchaseProcessingResult.Complete;
    }


     protected virtual void OnSuccess(PurchaseEventArgs args)
    {
        if (OnPurchaseConsumable != null)
        {
            OnPurchaseConsumable(args);
        }

        // Event listeners run before the item's own ProceedPurchase.
        curPurchasedItem.ProceedPurchase();

        Debug.Log(curPurchasedItem.inAppCode + " Buyed!");

    }

    protected virtual void OnFailedP(Product product, PurchaseFailureReason failureReason)
    {
        if (PurchaseFailed != null)
        {
            PurchaseFailed(product, failureReason);
        }
        // product can be null here when BuyProductID found nothing.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product != null ? product.definition.storeSpecificId : "null", failureReason));

    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
        OnFailedP(product, failureReason);
    }


    public string getLocalizedPrice(string id)
    {
       
        

        // Reads the store's localized price text; this needs an initialized store and a known id.
        return m_StoreController.products.WithID(id).metadata.localizedPriceString;

    }
}
