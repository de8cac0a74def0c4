// Stand-in for UnityEngine.Monetization (Unity Ads 3.x): no ad network here, so no ad is ever ready and there is no placement content.
namespace UnityEngine.Monetization
{
    public enum ShowResult
    {
        Failed = 0,
        Skipped = 1,
        Finished = 2,
    }

    public delegate void ShowAdFinishCallback(ShowResult finishState);

    public class PlacementContent
    {
    }

    public class ShowAdPlacementContent : PlacementContent
    {
        public void Show() { }

        public void Show(ShowAdFinishCallback callback)
        {
            if (callback != null)
            {
                callback(ShowResult.Failed);
            }
        }
    }

    public static class Monetization
    {
        public static bool isSupported { get { return true; } }

        public static bool isInitialized { get; private set; }

        public static string version { get { return "3.0.0"; } }

        public static void Initialize(string gameId, bool testMode) { isInitialized = true; }

        public static bool IsReady(string placementId) { return false; }

        public static PlacementContent GetPlacementContent(string placementId) { return null; }
    }
}
