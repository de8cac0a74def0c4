/*
 * Checks that native pay results, delivered by method name to a ThirdPayRoot component as
 * UnitySendMessage would, reach the Alipay and WeChat callbacks set through the static config
 * methods, each with its result code.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ThirdPayRootTests
{
    [Fact]
    public void NativePayCallbacksReachTheConfiguredCallbacks()
    {
        EngineHost.Clear();
        var root = new GameObject("ThirdPayRoot").AddComponent<ThirdPayRoot>();
        var alipay = new List<string>();
        var wxpay = new List<string>();
        ThirdPayRoot.SetALPayConfig((code, result) => alipay.Add(code + result), "app", "private", "public");
        ThirdPayRoot.SetWxPayConfig((code, result) => wxpay.Add(code + result), "app", "mch", "private", "public", null);

        // As UnitySendMessage does: the method by name with the native result string.
        foreach (string method in new[] { "alipay_onPaySuccess", "alipay_onPayWaiting", "alipay_onPayCancel", "alipay_onPayFailure",
                                          "wxpay_onPaySuccess", "wxpay_onPayCanceled", "onPayFailure" })
        {
            EngineHost.Send(root, method, "r");
        }
        // The Alipay codes are success 0, waiting 1, cancel -1 and failure -2, each joined to the
        // result string "r".
        Assert.Equal(new[] { "0r", "1r", "-1r", "-2r" }, alipay);
        // WeChat has no waiting code, and the unprefixed onPayFailure reaches only the WeChat
        // callback, as -2.
        Assert.Equal(new[] { "0r", "-1r", "-2r" }, wxpay);
    }
}
