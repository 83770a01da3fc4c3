/*
 * Wraps Unity IAP as the store listener. The constructor starts Unity Services initialization in
 * the background, and InitIap registers the ids in ConsumableGoods and NonConsumableGoods and
 * hands this object to UnityPurchasing.Initialize, whose OnInitialized callback stores the
 * controller and extensions that the later methods use. ProcessPurchase validates each receipt on
 * the device. When ClientVerify is off, it keeps the Product in _pendingDic under its transaction
 * id, passes the id outward through SendReceiptAction and leaves the purchase pending until
 * RemovePendingOrder or ConfirmPending confirms it. _curProduct is shared state: the purchase and
 * failure paths set it, and the confirmation path reports it.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Newtonsoft.Json;
using PhxhSDK;
using Unity.Services.Core;
using Unity.Services.Core.Environments;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.Purchasing.Security;
using Application = UnityEngine.Application;
using CrossPlatformValidator = UnityEngine.Purchasing.Security.CrossPlatformValidator;
using IPurchaseReceipt = UnityEngine.Purchasing.Security.IPurchaseReceipt;
using Product = UnityEngine.Purchasing.Product;

public class IAPHandle : IDetailedStoreListener
{
    /// <summary>
    /// Environment name given to UnityServices through InitializationOptions.
    /// </summary>
    private const string Environment = "production";

    //服务端校验
    public Action<string, string> SendReceiptAction;
    //设置applicationUsername
    public Action<string> SetApplicationUseId;
    //中断购买
    public Action<string> OnBreakPurchase;
    
    /// <summary>
    /// InitUnityService is async void, so this try only sees exceptions thrown before its first
    /// await; later failures are caught inside that method.
    /// </summary>
    public IAPHandle()
    {
        try
        {
            InitUnityService();
        }
        catch (Exception e)
        {
            DebugUtil.LogError("异常:" + e);
        }
    }

    /// <summary>
    /// Callers cannot await this method. The ContinueWith continuation logs success once the
    /// InitializeAsync task finishes, and only then is the purchasing module configured.
    /// </summary>
    private async void InitUnityService()
    {
        try
        {
            Debug.Log("初始化Unity服务器");
            InitializationOptions options = new InitializationOptions()
                .SetEnvironmentName(Environment);
      
            await UnityServices.InitializeAsync(options).ContinueWith(task => OnInitUnityServiceSuccess());
            
            var builder = StandardPurchasingModule.Instance();
            // Sets useFakeStoreAlways on the module returned by
            // StandardPurchasingModule.Instance(), the same call InitIap passes to
            // ConfigurationBuilder.
            builder.useFakeStoreAlways = true;
        }
        catch (Exception exception)
        {
            OnInitUnityServiceError(exception.Message);
        }
    }

    private void OnInitUnityServiceError(string message)
    {
        DebugUtil.LogError("unity server initialization failed, Error: " + message);
    }

    private void OnInitUnityServiceSuccess()
    {
        Debug.Log("unity server initialization successful !!");
    }

    public void InitIap()
    {
        // Skips initialization only when both lists are null; empty lists still reach
        // UnityPurchasing.Initialize with no products.
        if (ConsumableGoods == null && NonConsumableGoods == null)
            return;
        Debug.Log("初始化IAP商品及 UnityPurchasing");
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        if (ConsumableGoods != null)
        {
            foreach (var good in ConsumableGoods)
            {
                builder.AddProduct(good, ProductType.Consumable);
            }
        }

        if (NonConsumableGoods != null)
        {
            foreach (var noConsumable in NonConsumableGoods)
            {
                builder.AddProduct(noConsumable, ProductType.NonConsumable);
            }
        }

        // The outcome arrives later through OnInitialized or OnInitializeFailed on this instance.
        UnityPurchasing.Initialize(this, builder);
    }

    public List<string> ConsumableGoods;
    public List<string> NonConsumableGoods;


    private IStoreController _controller;
    private IExtensionProvider _extensions;

    private IAppleExtensions _appleExtensions;

    private IGooglePlayStoreExtensions _googlePlayStoreExtensions;

    private Action<string> _onPurchaseSuccess;
    private Action _onPurchaseFail;


    private Action<List<string>> _onRestore;

    private bool _isInitialized;

    private string _curProduct;

    public bool ClientVerify;
   
    /// <summary>
    /// Maps a transaction id to the Product awaiting confirmation; AddPendingOrder fills it, and
    /// RemovePendingOrder and ConfirmPending drain it.
    /// </summary>
    Dictionary<string, Product> _pendingDic = new Dictionary<string, Product>();

    void IStoreListener.OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        _controller = controller;
        _extensions = extensions;

        _appleExtensions = extensions.GetExtension<IAppleExtensions>();

        _googlePlayStoreExtensions = extensions.GetExtension<IGooglePlayStoreExtensions>();
        // A GUID is generated only when SDKManager holds no user name, so an existing value is
        // reused.
        if (string.IsNullOrEmpty(SDKManager.Instance.ApplicationUserName))
        {
            var guid = Guid.NewGuid();
            SDKManager.Instance.ApplicationUserName = guid.ToString();
        }

        // The Apple extension is fetched and used here on every platform, without a platform
        // check.
        _appleExtensions.SetApplicationUsername(SDKManager.Instance.ApplicationUserName);
        Debug.Log("IAP initialization successful");
        Debug.Log("用户 UUID :" + SDKManager.Instance.ApplicationUserName);
        // Only RestorePurchase checks this flag.
        _isInitialized = true;
    }

    void IStoreListener.OnInitializeFailed(InitializationFailureReason error)
    {
        DebugUtil.LogError("Unity IAP遇到不可恢复的初始化错误调用，请检查配置或设备设置中是否禁用ipa");
    }

    /// <summary>
    /// This overload with a message does nothing, not even logging.
    /// </summary>
    void IStoreListener.OnInitializeFailed(InitializationFailureReason error, string message)
    {
    }

    /// <summary>
    /// As written, this only logs: the callbacks and actorId are not stored. If logging throws, the
    /// Pay waiting state is released.
    /// </summary>
    public void BuyGoods(string productId, string actorId, Action<string> onPurchaseSuccess,
        Action onPurchaseFail)
    {
        try
        {
            Debug.Log("购买商品: " + productId);
            DebugUtil.Log("请在真实环境下测试");
        }
        catch (Exception exception)
        {
            DebugUtil.LogError("IAPHandle.BuyGoods, product: {0}, Error: {1}", productId, exception);
            WaitingForServer.Instance.CompleteWaiting(WaitingForServer.EventName.Pay);
        }
    }

    /// <summary>
    /// 处理购买结果
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // The validator is built from the tangle data and the bundle identifier. Validate throws
        // on an invalid receipt, and the catch below handles that.
        var validator =
            new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

        DebugUtil.Log("Google Play Public Key: " + GooglePlayTangle.Data());

        DebugUtil.Log("Apple Public Key: " + AppleTangle.Data());
      
        try
        {
            var receipt = validator.Validate(e.purchasedProduct.receipt);

            DebugUtil.Log("Receipt is valid. Contents:");

            // A receipt can hold several entries. Entries whose productID is not a key of
            // IAPManager.Instance.AppleProductDic are skipped on both platforms.
            foreach (var productReceipt in receipt)
            {
                if (!IAPManager.Instance.AppleProductDic.TryGetValue(productReceipt.productID, out var goodsId))
                {
                    continue;
                }
                Debug.Log("productID: " + productReceipt.productID);
                Debug.Log($"purchaseDate: {productReceipt.purchaseDate}");

                if (productReceipt is AppleInAppPurchaseReceipt appleReceipt)
                {
                    // _curProduct is overwritten for each handled entry, so RemovePendingOrder
                    // later reports the last one processed.
                    _curProduct = productReceipt.productID;
                    Debug.Log("iOS Receipt: " + appleReceipt.originalTransactionIdentifier);
                    if (ClientVerify == false)
                    {
                        // For an already owned non-consumable, nothing is recorded or sent, yet
                        // the method still returns Pending while ClientVerify is off.
                        if (!IAPManager.Instance.OwnedNonConsumableGood(_curProduct))
                        {
                            // The order is stored before the receipt is sent, so a reply that
                            // calls RemovePendingOrder straight away can find the entry.
                            AddPendingOrder(appleReceipt.originalTransactionIdentifier, e.purchasedProduct);
                            SendReceipt(appleReceipt.originalTransactionIdentifier, _curProduct);
                        }
                        else
                        {
                            Debug.Log($"非消耗品商品{_curProduct}已购买过");
                        }
                    }
                    else
                    {
                        // With client verification, success is reported at once and the method
                        // returns Complete.
                        _onPurchaseSuccess?.Invoke(_curProduct);
                    }
                }

                // Same flow as the Apple branch but keyed by transactionID; an owned good is
                // skipped without a log.
                if (productReceipt is GooglePlayReceipt googleReceipt)
                {
                    _curProduct = productReceipt.productID;
                    Debug.Log("Google transactionID: " + googleReceipt.transactionID);
                    Debug.Log($"Google purchaseState: {googleReceipt.purchaseState}");
                    Debug.Log("Google purchaseToken: " + googleReceipt.purchaseToken);
                    if (ClientVerify == false)
                    {
                        if (!IAPManager.Instance.OwnedNonConsumableGood(_curProduct))
                        {
                            AddPendingOrder(googleReceipt.transactionID, e.purchasedProduct);
                            SendReceipt(googleReceipt.transactionID, _curProduct);
                        }
                    }
                    else
                    {
                        _onPurchaseSuccess?.Invoke(_curProduct);
                    }
                }
            }
        }
        catch (Exception exception)
        {
            // After a failed validation, the result still follows ClientVerify. With server
            // verification, the purchase is then left Pending with no _pendingDic entry to confirm
            // it.
            DebugUtil.LogError("ProcessPurchase Result Error: " + exception);
        }

        // Pending keeps the transaction open in the store until ConfirmPendingPurchase is called
        // with its Product.
        return ClientVerify ? PurchaseProcessingResult.Complete : PurchaseProcessingResult.Pending;
    }


    void IStoreListener.OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Releases the Pay waiting state before reporting the failure.
        WaitingForServer.Instance.CompleteWaiting(WaitingForServer.EventName.Pay);
        if (failureReason == PurchaseFailureReason.PurchasingUnavailable)
        {
            DebugUtil.LogError("可能在设备设置中禁用了 IAP");
        }

        // Clears the current product so that a later confirmation does not report the failed one.
        _curProduct = null;
        _onPurchaseFail?.Invoke();
        DebugUtil.LogError("Purchase of [{0}] failed for this reason: {1}", product.definition.id, failureReason);
    }

    /// <summary>
    /// Unlike the other overload, this one neither clears _curProduct nor invokes _onPurchaseFail.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureDescription failureDescription)
    {
        WaitingForServer.Instance.CompleteWaiting(WaitingForServer.EventName.Pay);
        DebugUtil.LogError("购买 {0} 失败, 原因: {1} ", failureDescription.productId, failureDescription.message);
    }

    /// <summary>
    /// With no handler set, the error is logged and the receipt goes nowhere.
    /// </summary>
    private void SendReceipt(string receipt, string product)
    {
        if (SendReceiptAction == null)
            DebugUtil.LogError("SendReceiptAction 为空");
        SendReceiptAction?.Invoke(receipt, product);
    }

    //添加待验证订单
    private void AddPendingOrder(string appleReceipt, Product product)
    {
        Debug.Log($"添加待验证收据：{appleReceipt}");
        // TryAdd keeps the first Product for a duplicate id. For example, a second delivery of the
        // same originalTransactionIdentifier leaves the original entry in place.
        _pendingDic.TryAdd(appleReceipt, product);
    }

    /// <summary>
    /// Success fires only when the dictionary becomes empty. For example, with pending ids A and B,
    /// removing A leaves 1 entry and no callback; removing B leaves 0 and invokes
    /// _onPurchaseSuccess. An unknown id with an empty dictionary also fires it.
    /// </summary>
    public void RemovePendingOrder(string receipt)
    {
        if (_pendingDic.ContainsKey(receipt))
        {
            // Needs _controller from OnInitialized.
            _controller.ConfirmPendingPurchase(_pendingDic[receipt]);
            _pendingDic.Remove(receipt);
            Debug.Log($"移除待验证收据：{receipt}, 待验证凭证还有: {_pendingDic.Count}");
        }

        if (_pendingDic.Count == 0)
        {
            Debug.Log("订单 " + receipt + " 已完结, 购买的商品: " + _curProduct);
            _onPurchaseSuccess?.Invoke(_curProduct);
        }
    }

    //补单
    public void ConfirmPending()
    {
        // Confirms every pending Product without waiting for a server answer. Clear runs after the
        // loop because changing a Dictionary during foreach throws.
        foreach (var kv in _pendingDic)
        {
            _controller.ConfirmPendingPurchase(kv.Value);
            Debug.Log($" 完成订单：{kv.Key}");
        }

        _pendingDic.Clear();
    }

    public void RestorePurchase(Action<List<string>> onRestorePurchase)
    {
        // Before initialization, the call returns without ever invoking onRestorePurchase.
        if (_isInitialized == false)
            return;
        _onRestore = onRestorePurchase;
        IAppleExtensions extensions = _extensions.GetExtension<IAppleExtensions>();
        // The restore goes through the Apple extension, and its result arrives in HandleRestored.
        extensions.RestoreTransactions(HandleRestored);
    }

    void HandleRestored(bool result, string message)
    {
        var ids = new List<string>();
        if (result)
        {
            Debug.Log("恢复购买成功");
            // Collects every product that currently has a receipt, not only those just restored.
            // On failure, _onRestore is not called.
            foreach (var element in _controller.products.all)
            {
                if (element.hasReceipt)
                {
                    ids.Add(element.definition.id);
                    Debug.Log("Products to be restored: " + element.definition.id);
                }
            }

            _onRestore?.Invoke(ids);
        }
        else
        {
            DebugUtil.LogWarning("购买恢复失败: {0}", message);
        }
    }

    /// <summary>
    /// Builds a fresh ConfigurationBuilder only to read the Apple configuration's appReceipt value.
    /// </summary>
    string GetAppReceipt()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        var appleConfig = builder.Configure<IAppleConfiguration>();
        var receiptURL = appleConfig.appReceipt;
        return receiptURL;
    }

    /// <summary>
    /// Reads canMakePayments from a fresh Apple configuration.
    /// </summary>
    bool CanMakePayments()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        var appleConfig = builder.Configure<IAppleConfiguration>();
        var canMakePayments = appleConfig.canMakePayments;
        return canMakePayments;
    }


    /// <summary>
    /// Needs an initialized _controller and returns null when the id is not among the registered
    /// products.
    /// </summary>
    public string GetGoodPrice(string productID)
    {
        var product = _controller.products.WithID(productID);
        if (product != null)
        {
            var price = product.metadata.localizedPriceString;
            DebugUtil.Log("Product price: " + price);
            return price;
        }
        else
        {
            DebugUtil.LogError("Product not found");
            return null;
        }
    }
}
