using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Handles the single non-consumable no-ads product through Unity IAP.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    public static string noAdsProductID = "com.melmetor.roundhit.noads";

    /// <summary>
    /// Static so the connection outlives this component. A recreated Purchaser skips initializing
    /// again.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    // Use this for initialization
    void Start()
    {
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Non-consumable, so the store keeps ownership and can restore it.
        builder.AddProduct(noAdsProductID, ProductType.NonConsumable);

        // Asynchronous. OnInitialized or OnInitializeFailed reports back, and purchase and restore
        // calls only log a failure until then.
        UnityPurchasing.Initialize(this, builder);
    }
    private bool IsInitialized()
    {
        // Both references are set together in OnInitialized.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }
    // Now we have some custom product purchasing methods

    public void BuyNoAds()
    {
        BuyProductID(noAdsProductID);
    }
    // General product purchase function
    private void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            // Look up our Product object for our Product ID
            Product product = m_StoreController.products.WithID(productId);

            // Is this Product valid and available for sale?
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // Buy the product
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Explicit restore runs only on iOS and macOS. Restored transactions come back through
        // ProcessPurchase.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }
    // --- IStoreListener
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Ordinal match, so the ID must be identical, including case.
        if (string.Equals(args.purchasedProduct.definition.id, noAdsProductID, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // The flag is set before the managers are told, so they read the new state.
            Values.NoAds = true;
            AdManager.instance.NoAdsBuy();
            UiManager.instance.NoAdsBuy();
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

}
