/*
 * Wraps Unity IAP behind a single store listener. Initialize registers the product catalogue, and
 * UnityPurchasing answers through OnInitialized or OnInitializeFailed, which forward to the public
 * callbacks. Once the controller and extensions are stored, Purchase starts one transaction at a
 * time, guarded by IsPurchasing, which both purchase callbacks clear. A successful purchase goes
 * to onPurchaseSuccess, and a Pending result is later confirmed through PurchaseFinish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.Purchasing;
using Mars.Core;

public class IapHelper : IStoreListener
{
    IStoreController storeController;
    IExtensionProvider extensionProvider;

    //购买成功的回调
    public Func<PurchaseEventArgs, PurchaseProcessingResult> onPurchaseSuccess;
    //购买失败的回调
    public Action<Product, PurchaseFailureReason> onPurchaseFail;
    //初始化失败的回调
    public Action<InitializationFailureReason> onInitializeFail;
    //初始化成功的回调
    public Action onInitialized;

    //判断IapHelper是否初始化成功
    public bool IsInitialized{
        // Both references are set together, only in OnInitialized, so this stays false after a
        // failed initialization.
        get { 
            return storeController != null && extensionProvider != null;
        }
    }

    public IStoreController StoreController{
        get {
            return storeController;
        }
    }

    public IExtensionProvider ExtensionProvider{
        get {
            return extensionProvider;
        }
    }

    public bool IsPurchasing{ get;
        set; }

    public Product[] AllProducts
    {
        // Returns null, not an empty array, before initialization.
        get { return IsInitialized ? StoreController.products.all : null; }
    }

    public Product GetProduct(string id)
    {
        if (!IsInitialized) {
            return null;
        }
        return StoreController.products.WithID(id);
    }

    // 注册商品表
    public void Initialize(IEnumerable<ProductDefinition> products)
    {
        var module = StandardPurchasingModule.Instance();
        // The FakeStore supports: no-ui (always succeeding), basic ui (purchase pass/fail), and 
        // developer ui (initialization, purchase, failure code setting). These correspond to 
        // the FakeStoreUIMode Enum values passed into StandardPurchasingModule.useFakeStoreUIMode.
        module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;

        var builder = ConfigurationBuilder.Instance(module);
        builder.AddProducts(products);

        // Initialization completes asynchronously through this object's IStoreListener methods.
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        extensionProvider = extensions;
        if (onInitialized != null) {
            onInitialized();
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log(string.Format("Purchasing failed to initialize. Reason: {0}", error.ToString()));
        if (onInitializeFail != null) {
            onInitializeFail(error);
        }
    }

    //购买成功的回调
    //自己存储已购商品信息, 并且调用PurchaseFinish => ConfirmPendingPurchase 告诉sdk 已经将该商品消耗/已购状态设置为完成
    //如果发生了网络错误或者radar报错, 那么需要游戏劫持网络层, 下次启动游戏时恢复该商品.
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // IsPurchasing is cleared before the callback runs, so the callback may start another
        // purchase. Without a callback, the purchase is left Pending and stays unconfirmed until
        // PurchaseFinish confirms it.
        IsPurchasing = false;
        if (onPurchaseSuccess != null) {
            return onPurchaseSuccess(e);
        }
        return PurchaseProcessingResult.Pending;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        IsPurchasing = false;
        if (onPurchaseFail != null) {
            onPurchaseFail(product, reason);
        }
        
        Debug.Log(string.Format("Purchasing {0} failed, Reason: {1}", product.definition.id, reason.ToString()));
    }

    //购买某个商品
    //商品验证需要的数据
    //product.receipt
    public void Purchase(string productID)
    {
        // If Purchasing has been initialized ...

        if (!IsInitialized) {
            // ... report the situation and stop purchasing
            Debug.Log("Purchasing is not initialized");
            return;
        }
        // An unknown id, an uninitialized store or an unfinished purchase each logs a message and
        // returns without starting anything.
        if (StoreController.products.WithID(productID) == null) {
            Debug.Log("No product has id " + productID);
            return;
        }
        
        if (IsPurchasing){
            Debug.Log("Last purchasing is not finish.");
            return;
        }
        
        // Set before InitiatePurchase so that a second call made before the store answers is
        // rejected.
        IsPurchasing = true;
        StoreController.InitiatePurchase(StoreController.products.WithID(productID));
    }

    //购买的商品, 自己的逻辑处理完后调用该函数.
    public void PurchaseFinish(Product product) {
        if (IsInitialized) {
            // Does nothing before initialization, so a confirmation attempted earlier is dropped.
            StoreController.ConfirmPendingPurchase(product);
        }
    }
    
    //解析商品的收据
    public Dbase ResolveReceipt(string recepit) {
        Dbase jsonObj = null;
        try {
            // A receipt that fails to parse is logged and yields null, so callers must check the
            // result.
            jsonObj = Dbase.RestoreJson(recepit);
        } catch (Exception) {
            Debug.Log("Resolve receipt fail.");
        }
        return jsonObj;
    }
}
