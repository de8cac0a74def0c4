using System;
using UnityEngine;

public static class GalsavikRichTextAsset {
    public static UnityEngine.Object GetSprite(string assetPath) { return null; }
}

public class ThirdPayRoot : MonoBehaviour {
    private static Action<int, string> alpay_Callback;
    private static bool alpay_debug;

    private static Action<int, string> wxpay_Callback;
    private static bool wxpay_debug;

    //支付宝对应接口
    public static void SetALPayConfig(Action<int, string> callback, string appId,
                                       string privateKey, string publicKey,
                                       string noticeUrl = null, bool isDebug = false,
                                       bool isSandbox = false) {

        alpay_Callback = callback;
        alpay_debug = isDebug;
#if UNITY_ANDROID && SDK_THIRD_PATY_ENABLE
        AndroidJavaClass jc = new AndroidJavaClass("cn.ieclipse.pay.ThirdPay");
        if (jc == null)
            return;
        jc.CallStatic("SetALPayConfig", isDebug, isSandbox, appId,
                       privateKey, publicKey, noticeUrl);
        jc.Dispose();
#endif
    }

    public static void RequestALPay(string out_trade_no, string subject,
                  string body, int fee, string notify_url = null) {
#if UNITY_ANDROID && SDK_THIRD_PATY_ENABLE
        AndroidJavaClass jc = new AndroidJavaClass("cn.ieclipse.pay.ThirdPay");
        if (jc == null)
            return;
        jc.CallStatic("RequestALPay", out_trade_no, subject, body, fee, notify_url);
        jc.Dispose();
#endif
    }

    public void alipay_onPaySuccess(string result) {
        if (alpay_debug)
            Debug.Log("alpay:Success:" + result);

        if (alpay_Callback != null) {
            alpay_Callback(0, result);
        }
    }
    public void alipay_onPayWaiting(string result) {
        if (alpay_debug)
            Debug.Log("alpay:Waiting:" + result);

        if (alpay_Callback != null) {
            alpay_Callback(1, result);
        }
    }
    public void alipay_onPayCancel(string result) {
        if (alpay_debug)
            Debug.Log("alpay:Cancel:" + result);

        if (alpay_Callback != null) {
            alpay_Callback(-1, result);
        }
    }
    public void alipay_onPayFailure(string result) {
        if (alpay_debug)
            Debug.Log("alpay:Failure:" + result);

        if (alpay_Callback != null) {
            alpay_Callback(-2, result);
        }
    }

    // 微信对应接口
    public static void SetWxPayConfig(Action<int, string> callback, string appId, string mch_id, string privateKey,
                                       string publicKey, string noticeUrl, bool checkSignature = true, bool isDebug = false) {
        wxpay_debug = isDebug;
        wxpay_Callback = callback;
#if UNITY_ANDROID && SDK_THIRD_PATY_ENABLE
		AndroidJavaClass jc = new AndroidJavaClass("cn.ieclipse.pay.ThirdPay");
        if (jc == null)
            return;
		jc.CallStatic("SetWxPayConfig", isDebug, appId, mch_id, privateKey,noticeUrl,
            checkSignature);
        jc.Dispose();
#endif
    }

    public static void RequestWxPay(string out_trade_no, string subject, string body, int fee, string notify_url = null) {
#if UNITY_ANDROID && SDK_THIRD_PATY_ENABLE
		AndroidJavaClass jc = new AndroidJavaClass("cn.ieclipse.pay.ThirdPay");
        if (jc == null)
            return;
		jc.CallStatic("RequestWxPay",out_trade_no,subject,body,fee, notify_url);
		jc.Dispose();
#endif
    }

    public void wxpay_onPaySuccess(string result) {
        if (wxpay_debug)
            Debug.Log("wxpay:Success:" + result);

        if (wxpay_Callback != null) {
            wxpay_Callback(0, result);
        }
    }
    public void wxpay_onPayCanceled(string result) {
        if (wxpay_debug)
            Debug.Log("wxpay:Cancel:" + result);

        if (wxpay_Callback != null) {
            wxpay_Callback(-1, result);
        }
    }
    public void onPayFailure(string result) {
        if (wxpay_debug)
            Debug.Log("wxpay:Failure:" + result);

        if (wxpay_Callback != null) {
            wxpay_Callback(-2, result);
        }
    }
}
