using UnityEngine;
using UnityEngine.Monetization;

public static class AdsHelper
{
    private const string iosGameId = "YOUR_IOS_GAME_ID";
    private const string androidGameId = "YOUR_ANDROID_GAME_ID";

    public static void InitAds(bool testMode = false)
    {
        string gameId = null;
#if UNITY_IOS
		gameId = iosGameId;
#elif UNITY_ANDROID
        gameId = androidGameId;
#endif

        if (!Monetization.isSupported)
        {
            Debug.Log("Ads not support.");
            return;
        }

        if (Monetization.isInitialized)
        {
            Debug.Log("Ads already initialized.");
            return;
        }
        Monetization.Initialize(gameId, testMode);
    }

    public static void InitAds(string gameId, bool testMode = false)
    {
        if (!Monetization.isSupported)
        {
            Debug.Log("Ads not support.");
            return;
        }

        if (Monetization.isInitialized)
        {
            Debug.Log("Ads already initialized.");
            return;
        }
        Monetization.Initialize(gameId, testMode);
    }

    public static bool IsSupported
    {
        get { return Monetization.isSupported; }
    }
    public static bool IsInitialized
    {
        get { return Monetization.isInitialized; }
    }
    public static string Version
    {
        get { return Monetization.version; }
    }

    /// <summary>
    /// 判断placement是否可用 placementId ["video"/"rewarededVideo"]
    /// </summary>
    /// <param name="placementId"></param>
    /// <returns></returns>
    public static bool IsReady(string placementId = "video")
    {
        return Monetization.IsReady(placementId);
    }

    public static void Show()
    {
        var ad = Monetization.GetPlacementContent("video") as ShowAdPlacementContent;
        if (ad != null)
        {
            ad.Show();
        }
    }

    /// <summary>
    /// 播放广告,结果
    /// ShowResult.Failed
    /// ShowResult.Finished
    /// ShowResult.Skipped
    /// </summary>
    /// <param name="handler"></param>
    public static void Show(System.Action<int> handler)
    {
        var ad = Monetization.GetPlacementContent("video") as ShowAdPlacementContent;
        if (ad != null)
        {
            ad.Show((result) =>
            {
                handler((int)result);
            });
        }
        else
        {
            handler(0);
        }
    }

    /// <summary>
    /// placementId ["video"/"rewarededVideo"]
    /// </summary>
    /// <param name="placementId"></param>
    public static void Show(string placementId)
    {
        var ad = Monetization.GetPlacementContent(placementId) as ShowAdPlacementContent;
        if (ad != null)
        {
            ad.Show();
        }
    }

    /// <summary>
    /// 播放广告,结果. placementId ["video"/"rewarededVideo"]
    /// </summary>
    /// <param name="placementId"></param>
    /// <param name="handler"></param>
    public static void Show(string placementId, System.Action<int> handler)
    {
        var ad = Monetization.GetPlacementContent(placementId) as ShowAdPlacementContent;
        if (ad != null)
        {
            ad.Show((result) =>
            {
                handler((int)result);
            });
        }
        else
        {
            handler(0);
        }
    }
}
