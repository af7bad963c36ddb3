/*
 * Registers the game's product IDs with Unity IAP in Awake and acts as the store's listener, so
 * every store callback lands here. Initialization is asynchronous: storeController and
 * storeExtensionProvider stay null until OnInitialized, and until then prices come back empty and
 * BuyProduct shows a message and starts initialization again. A purchase runs BuyProduct, then
 * InitiatePurchase, then the store's call to ProcessPurchase, which raises the static
 * _OnPurchaseSuccessed event and then reports the purchase complete. Failures end in
 * OnPurchaseFailed, which logs and shows a message through GameManager.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases over Unity IAP. Shop items ask it for prices and to buy; they hear of a
/// completed purchase through _OnPurchaseSuccessed and grant the item themselves.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Awake sets this to the most recently awakened manager; OnDestroy clears it only while it
    /// still points at the one being destroyed, so a newer manager stays set.
    /// </summary>
    public static IAPManager Instance;

    public delegate void OnPurchaseSuccessed(Product product);
    /// <summary>
    /// Static, so subscriptions do not depend on any one manager object; ProcessPurchase raises it
    /// with the bought product and skips it when nobody is subscribed.
    /// </summary>
    public static event OnPurchaseSuccessed _OnPurchaseSuccessed;

    /// <summary>
    /// The cash packs, indexed by ShopItem.ItemType CASH_PACK1-6.
    /// </summary>
    public string[] ProductIDsComsubable = new string[] { "cash_pack1", "cash_pack2", "cash_pack3", "cash_pack4", "cash_pack5", "cash_pack6" };

    /// <summary>
    /// Bought once: the packs of ShopItem and AutoPackItem, and PopupNoel's Santa.
    /// </summary>
    public string[] ProductIDsNonConsumable = new string[] { "dog_pack", "start_pack", "advance_pack", "girl1", "girl2", "girl3", "auto_pack", "auto_pack1", "auto_pack2", "santa" };

    /// <summary>
    /// Bought any number of times besides the cash packs: PopupChestInfo's chest.
    /// </summary>
    public string[] ProductIDsOtherConsumable = new string[] { "chest_pack3" };

    /// <summary>
    /// Both fields stay null until OnInitialized sets them, and IsInitialized requires both.
    /// </summary>
    private IStoreController storeController;
    private IExtensionProvider storeExtensionProvider;

    void Awake()
    {
        Instance = this;
        InitializePurchasing();
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public bool IsInitialized()
    {
        return storeController != null && storeExtensionProvider != null;
    }

    /// <summary>
    /// All three ID arrays go into one builder: the two consumable arrays as Consumable and the
    /// remaining one as NonConsumable. After a successful initialization, any further call returns
    /// at once.
    /// </summary>
    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        for (int i = 0; i < ProductIDsComsubable.Length; i++)
        {
            builder.AddProduct(ProductIDsComsubable[i], ProductType.Consumable);
        }
        for (int i = 0; i < ProductIDsOtherConsumable.Length; i++)
        {
            builder.AddProduct(ProductIDsOtherConsumable[i], ProductType.Consumable);
        }
        for (int i = 0; i < ProductIDsNonConsumable.Length; i++)
        {
            builder.AddProduct(ProductIDsNonConsumable[i], ProductType.NonConsumable);
        }
        // Returns before the store answers; the outcome arrives later through OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// The store's price text, "" while the store has none.
    /// </summary>
    public string GetProductLocalizePrice(string productId)
    {
        if (!IsInitialized())
        {
            return string.Empty;
        }
        // An ID that was never registered gives null here, so the caller gets an empty string.
        Product product = storeController.products.WithID(productId);
        if (product == null || product.metadata == null || product.metadata.localizedPriceString == null)
        {
            return string.Empty;
        }
        return product.metadata.localizedPriceString;
    }

    public void BuyProduct(string productId)
    {
        if (!IsInitialized())
        {
            ShowMessage("The store is not ready. Please try again later!");
            // Starts initialization again, so a later attempt can succeed once the store has
            // answered.
            InitializePurchasing();
            return;
        }
        Product product = storeController.products.WithID(productId);
        // An unknown ID and a product the store marks unavailable both get the same message.
        if (product != null && product.availableToPurchase)
        {
            Debug.Log("IAP: purchasing " + productId);
            storeController.InitiatePurchase(product);
        }
        else
        {
            ShowMessage("This item is not available!");
        }
    }

    /// <summary>
    /// Counts a completed purchase ("iap_score": AdManager stops forcing ads, ShopItem hides the
    /// ad offers).
    /// </summary>
    public void AddIAPItem()
    {
        // Read, add, write on the preference: each call raises the count by one, starting from 0
        // when it is unset.
        Constant.SetIntPref("iap_score", Constant.GetIntPref("iap_score", 0) + 1);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        storeExtensionProvider = extensions;
        Debug.Log("IAP: initialized");
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("IAP: initialization failed, " + error);
    }

    /// <summary>
    /// Returning Complete tells Unity IAP the purchase is finished, so anything granted for it has
    /// to happen inside the subscribers while the event runs.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log("IAP: purchased " + args.purchasedProduct.definition.id);
        if (_OnPurchaseSuccessed != null)
        {
            _OnPurchaseSuccessed(args.purchasedProduct);
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // The product, or its definition, can be null here; the log then shows an empty ID.
        string id = product != null && product.definition != null ? product.definition.id : string.Empty;
        Debug.Log("IAP: purchase of " + id + " failed, " + failureReason);
        ShowMessage("Purchase failed: " + failureReason);
    }

    /// <summary>
    /// When no GameManager instance exists, the message is dropped.
    /// </summary>
    void ShowMessage(string message)
    {
        if (GameManager.instance != null)
        {
            GameManager.instance.ShowMessage(message);
        }
    }
}
