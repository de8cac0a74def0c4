using System.Collections.Generic;
using UnityEngine.Purchasing;
using Xunit;

public class IapHelperTests
{
    static readonly ProductDefinition[] products = { new ProductDefinition("gem"), new ProductDefinition("vip") };

    [Fact]
    public void PurchaseIsAnsweredUnpaid()
    {
        var seen = new List<string>();
        var iap = new IapHelper();
        iap.onInitialized = () => seen.Add("init");
        iap.onPurchaseFail = (p, r) => seen.Add(p.definition.id + " " + r);
        Assert.Null(iap.GetProduct("gem"));

        iap.Initialize(products);
        Assert.True(iap.IsInitialized);
        Assert.Equal("vip", iap.GetProduct("vip").definition.id);
        Assert.Equal(2, iap.AllProducts.Length);

        // An unknown id and a purchase already in flight reach no store.
        iap.Purchase("none");
        Assert.False(iap.IsPurchasing);
        iap.IsPurchasing = true;
        iap.Purchase("gem");
        iap.IsPurchasing = false;
        iap.Purchase("gem");
        Assert.Equal(new[] { "init", "gem PaymentDeclined" }, seen);
        Assert.False(iap.IsPurchasing);
    }

    [Fact]
    public void PaidPurchaseStaysPendingUntilFinished()
    {
        StoreHost.paid = true;
        try
        {
            var iap = new IapHelper();
            iap.Initialize(products);
            Product gem = iap.GetProduct("gem");
            iap.Purchase("gem");
            Assert.False(iap.IsPurchasing);
            Assert.Contains(gem, StoreHost.pending);
            iap.PurchaseFinish(gem);
            Assert.Empty(StoreHost.pending);

            string bought = null;
            iap.onPurchaseSuccess = e => { bought = e.purchasedProduct.definition.id; return PurchaseProcessingResult.Complete; };
            iap.Purchase("vip");
            Assert.Equal("vip", bought);
            Assert.Empty(StoreHost.pending);
        }
        finally
        {
            StoreHost.paid = false;
            StoreHost.pending.Clear();
        }
    }

    [Fact]
    public void FailedInitializationAndReceipts()
    {
        var iap = new IapHelper();
        var reasons = new List<InitializationFailureReason>();
        iap.onInitializeFail = reasons.Add;
        iap.Initialize(new ProductDefinition[0]);
        Assert.Equal(new[] { InitializationFailureReason.NoProductsAvailable }, reasons);
        Assert.False(iap.IsInitialized);
        Assert.Null(iap.AllProducts);

        Assert.Equal("GooglePlay", iap.ResolveReceipt("{\"Store\":\"GooglePlay\",\"TransactionID\":\"t1\"}")["Store"]);
        Assert.Null(iap.ResolveReceipt("not a receipt"));
    }
}
