using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

/// <summary>
/// The store connection for the whole game: made on first use and kept across scenes. It sets up
/// the store with the unlock product and reports the set-up and each purchase through its events.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
    private static IAPManager instance;

    public UnityEvent<bool> onInitilize = new UnityEvent<bool>();
    // Product id, then whether it was paid.
    public UnityEvent<string, bool> onPurchaseDone = new UnityEvent<string, bool>();

    private IStoreController storeController;
    private IExtensionProvider storeExtensions;

    public static IAPManager Instance
    {
        get
        {
            // A destroyed manager compares equal to null, so a new one is made in its place.
            if (instance == null)
            {
                GameObject go = new GameObject("IAPManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<IAPManager>();
            }
            return instance;
        }
    }

    private void Start()
    {
        // Start runs after the script that made this manager has added its listeners.
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(PurchaseUIManager.UNLOCK_GAME, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public string GetProductPrice(string productId)
    {
        Product product = FindProduct(productId);
        return product != null ? product.metadata.localizedPriceString : string.Empty;
    }

    public static void BuyProductID(string productId)
    {
        Instance.BuyProduct(productId);
    }

    public static void RestorePurchases()
    {
        Instance.Restore();
    }

    private void BuyProduct(string productId)
    {
        Product product = FindProduct(productId);
        if (product == null)
        {
            // The store isn't set up yet or doesn't sell this id: the purchase fails at once.
            Debug.Log("BuyProductID: " + productId + " can't be bought");
            onPurchaseDone.Invoke(productId, false);
            return;
        }
        storeController.InitiatePurchase(product);
    }

    private void Restore()
    {
        if (storeExtensions == null)
        {
            Debug.Log("RestorePurchases: the store isn't set up");
            return;
        }
        // Each restored product comes back through ProcessPurchase.
        storeExtensions.GetExtension<IAppleExtensions>().RestoreTransactions(result => Debug.Log("RestorePurchases: " + result));
    }

    private Product FindProduct(string productId)
    {
        return storeController != null ? storeController.products.WithID(productId) : null;
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        storeExtensions = extensions;
        onInitilize.Invoke(true);
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("IAP initialisation failed: " + error);
        onInitilize.Invoke(false);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent)
    {
        onPurchaseDone.Invoke(purchaseEvent.purchasedProduct.definition.id, true);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("Purchase failed: " + product.definition.id + ", " + failureReason);
        onPurchaseDone.Invoke(product.definition.id, false);
    }
}
