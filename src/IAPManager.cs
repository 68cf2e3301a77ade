/*
 * Wraps Unity IAP: InitializePurchasing registers every product in the item master with the store,
 * which then calls back OnInitialized or OnInitializeFailed, and both raise OnIAPInitialized.
 * Purchase starts a store purchase, and ProcessPurchase receives the result. It validates the
 * receipt, asks the OnIAPIncreaseItem handler to grant the item, then raises success or failure
 * and logs the outcome. Purchase and Restore start initialization instead of acting while the
 * store controller and extension provider are unset, so callers act again after
 * OnIAPInitialized(true). Screens subscribe to the events, and ClearAllEvents drops every
 * subscriber at once.
 */
using fill;
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class IAPManager : Belravio.Singleton<IAPManager>, IStoreListener
{
    #region Private

    /// <summary>
    /// The text of this asset is given to the Google Play configuration as its public key during
    /// initialization.
    /// </summary>
    [SerializeField] private TextAsset publicKey;
    [SerializeField] private IAPItemMaster itemMaster;
    // App内課金実装
    private IStoreController storeController;
    private IExtensionProvider extensionProvider;
    #endregion

    #region Event
    /// <summary>
    /// アイテム購入成功のイベント.
    /// </summary>
    public event Action<string> OnIAPPurchaseSuccess;
    /// <summary>
    /// アイテム購入失敗のイベント.
    /// </summary>
    public event Action<string, PurchaseFailureReason> OnIAPPurchaseFail;
    /// <summary>
    /// アイテム増加のイベント.
    /// </summary>
    /// <remarks>アイテム増加が成功した場合はtrue,失敗した場合はfalseを返す</remarks>
    public event Func<string, bool> OnIAPIncreaseItem;
    /// <summary>
    /// 初期化処理成功のイベント.
    /// </summary>
    public event Action<bool> OnIAPInitialized;
    #endregion

    #region Public properties
    public IAPItemMaster IAPItemMaster { get { return itemMaster; } }
    public bool IsInitialized
    {
        get
        {
            // Both references are assigned together in OnInitialized, so this is true only after
            // the store has finished initializing successfully.
            return storeController != null && extensionProvider != null;
        }
    }
    #endregion

    public void InitializePurchasing()
    {
        // 二重初期化処理防止
        if (IsInitialized)
        {
            return;
        }

        // With no network the store is not contacted and subscribers hear at once that
        // initialization failed; a later Purchase or Restore call tries again.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (this.OnIAPInitialized != null)
                this.OnIAPInitialized(false);
            return;
        }

        //アイテムマスター作成
        var module = StandardPurchasingModule.Instance();

        var builder = ConfigurationBuilder.Instance(module);

        //---------------------------------------------
        //GooglePlayのライセンスチェックを行うためのキーを設定　
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey(publicKey.text);
        //---------------------------------------------
        foreach (var item in itemMaster)
        {
            // Each product is registered under its Unity IAP id and mapped to its separate App
            // Store and Google Play ids, so the rest of the class works only with IdUnityIAP.
            builder.AddProduct(
                item.IdUnityIAP,
                item.ProductType,
                new IDs
                {
                    {item.IdIOS,AppleAppStore.Name}
                    ,{item.IdAndroid,GooglePlay.Name}
                });
        }

        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing.Collect our Purchasing references.

        this.storeController = controller;
        this.extensionProvider = extensions;

        // StoreController 初期化後に価格とタイトルを更新
        foreach (var item in itemMaster)
        {
            // storeController was set just above, so MetaData reads the store's product list, and
            // the item master's shown prices and descriptions become the store's localized
            // strings.
            var metaData = this.MetaData(item.IdUnityIAP);
            item.LocalPrice = metaData.localizedPriceString;
            item.LocalDescription = metaData.localizedDescription;
        }

        if (this.OnIAPInitialized != null)
        {
            this.OnIAPInitialized(true);
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        if (this.OnIAPInitialized != null)
        {
            this.OnIAPInitialized(false);
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        var productId = e.purchasedProduct.definition.id;

        // 購入検証（レシート検証）
        if (!Validate(e.purchasedProduct.receipt))
        {
            //無効な購入だった場合の処理
            if (this.OnIAPPurchaseFail != null)
                this.OnIAPPurchaseFail(productId, PurchaseFailureReason.Unknown);
            // An invalid receipt is reported as a failure but still returned as Complete, so the
            // store treats the transaction as finished.
            return PurchaseProcessingResult.Complete;
        }

        //購入処理成功済みの情報があったら実行
        if (this.OnIAPIncreaseItem != null && this.OnIAPIncreaseItem(productId))
        {
            // 消耗型のアイテムの場合、消化済みの情報をストアに保存する。
            var productType = e.purchasedProduct.definition.type;
            // Reached only when a handler is subscribed and returns true for this product id.
            if (productType == ProductType.Consumable)
            {
                this.storeController.ConfirmPendingPurchase(e.purchasedProduct);
            }

            if (this.OnIAPPurchaseSuccess != null)
            {
                this.OnIAPPurchaseSuccess(productId);
            }

            GAWrapper.LogShopEvent(productId, GAWrapper.ShopLabel.success);
        }
        else
        {
            // Taken when no OnIAPIncreaseItem handler is subscribed or it returns false; the
            // method still returns Complete below.
            if (this.OnIAPPurchaseFail != null)
                this.OnIAPPurchaseFail(productId, PurchaseFailureReason.Unknown);

            GAWrapper.LogShopEvent(productId, GAWrapper.ShopLabel.failure);
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        if (this.OnIAPPurchaseFail != null)
        {
            this.OnIAPPurchaseFail(i.definition.id, PurchaseFailureReason.Unknown);
        }
    }

    #region Methods

    public void Purchase(string productId)
    {
        if (!this.IsInitialized)
        {
            this.InitializePurchasing();
            // The requested purchase is not queued; the caller must call Purchase again once
            // initialization has succeeded.
            return;
        }

        this.storeController.InitiatePurchase(productId);
        GAWrapper.LogShopEvent(productId, GAWrapper.ShopLabel.tap);
    }

    public void Restore(Action<bool> result)
    {
        if (!this.IsInitialized)
        {
            this.InitializePurchasing();
            return;
        }
    }

    public ProductMetadata MetaData(string productId)
    {
        if (this.storeController == null)
        {
            return null;
        }
        // productId should be an IdUnityIAP value from the item master, since those are the ids
        // registered in InitializePurchasing.
        return this.storeController.products.WithID(productId).metadata;
    }

    private bool Validate(string receipt)
    {
        var validator = new CrossPlatformValidator(
               GooglePlayTangle.Data(),
               AppleTangle.Data(),
               Application.bundleIdentifier);

        IAPSecurityException exp = null;
        try
        {
            validator.Validate(receipt);
        }
        catch (IAPSecurityException e)
        {
            exp = e;
            GAWrapper.LogException(string.Format("IAPManager:IAPSecurityException {0}", e));
        }

        // A receipt that makes the validator throw IAPSecurityException is logged and counted as
        // invalid.
        return exp == null;
    }

    /// <summary>
    /// shopシーン以外ではイベントをクリアする
    /// </summary>
    public void ClearAllEvents()
    {
        this.OnIAPIncreaseItem = null;
        this.OnIAPInitialized = null;
        this.OnIAPPurchaseSuccess = null;
        this.OnIAPPurchaseFail = null;
    }

    #endregion
}
