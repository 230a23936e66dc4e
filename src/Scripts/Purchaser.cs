/*
 * Sets up Unity IAP with three non-consumable products at Start and routes each delivered purchase
 * to the manager that unlocks it. Nothing can be bought or priced until the store calls
 * OnInitialized, which stores the controller and extension provider. Until then, purchases and
 * restores only log and return, and the name and price getters give empty strings. ProcessPurchase
 * matches product IDs exactly and reports Complete in every branch, including for an unrecognised
 * ID.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

// The game's store listener: sells the three non-consumables and hands a bought one to MainosManager / GeneralManager.
public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// These IDs must match the products set up in the store, and ProcessPurchase compares them
    /// ordinally, so case matters.
    /// </summary>
    public static string kProductIDRemoveAds = "heli100_remove_ads";
    public static string kProductIDVehicles = "heli100_vehicles";
    public static string kProductIDPowerups = "heli100_powerups";

    private IStoreController m_StoreController;
    private IExtensionProvider m_StoreExtensionProvider;

    void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    private void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(kProductIDRemoveAds, ProductType.NonConsumable);
        builder.AddProduct(kProductIDVehicles, ProductType.NonConsumable);
        builder.AddProduct(kProductIDPowerups, ProductType.NonConsumable);
        // Initialization runs asynchronously; the store answers through OnInitialized or an
        // initialization-failure callback on this listener.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Both references are set together in OnInitialized, so either one being null means the
        // store is not ready.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyNonConsumable(string productId)
    {
        if (!IsInitialized())
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
            return;
        }
        Product product = m_StoreController.products.WithID(productId);
        // WithID gives null for an ID not added in InitializePurchasing, and a product can exist
        // but be unavailable, so both cases are checked.
        if (product != null && product.availableToPurchase)
        {
            Debug.Log("Purchasing product asychronously: " + product.definition.id);
            m_StoreController.InitiatePurchase(product);
        }
        else
        {
            Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }
        Debug.Log("RestorePurchases started ...");
        // On Google Play, restored purchases come back through ProcessPurchase, so this callback
        // only logs the result.
        m_StoreExtensionProvider.GetExtension<IGooglePlayStoreExtensions>().RestoreTransactions((result) =>
        {
            Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
        });
    }

    public string getNameString(string id)
    {
        Product product = GetProduct(id);
        // Before initialization, or for an unknown ID, the UI gets an empty string instead of a
        // title.
        return product != null ? product.metadata.localizedTitle : string.Empty;
    }

    public string getPriceString(string id)
    {
        Product product = GetProduct(id);
        // localizedPriceString is the store's formatted price in the player's currency.
        return product != null ? product.metadata.localizedPriceString : string.Empty;
    }

    private Product GetProduct(string id)
    {
        if (!IsInitialized())
        {
            return null;
        }
        return m_StoreController.products.WithID(id);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        string id = args.purchasedProduct.definition.id;
        // Each product hands off to a manager only when that manager's Instance exists.
        if (String.Equals(id, kProductIDRemoveAds, StringComparison.Ordinal))
        {
            if (MainosManager.Instance != null)
            {
                MainosManager.Instance.RestoreRemoveAdsIAP();
            }
        }
        else if (String.Equals(id, kProductIDVehicles, StringComparison.Ordinal))
        {
            if (GeneralManager.Instance != null)
            {
                GeneralManager.Instance.RestoreVehiclesIAP();
            }
        }
        else if (String.Equals(id, kProductIDPowerups, StringComparison.Ordinal))
        {
            if (GeneralManager.Instance != null)
            {
                GeneralManager.Instance.RestorePowerupsIAP();
            }
        }
        else
        {
            Debug.Log("ProcessPurchase: FAIL. Unrecognized product: " + id);
        }
        // Complete tells Unity IAP the purchase has been handled, so it is not delivered again as
        // pending.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        MyDebug.Log("OnPurchaseFailed: FAIL. Product: " + product.definition.id + ", PurchaseFailureReason: " + failureReason);
    }
}
