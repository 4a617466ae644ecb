// Stands in for the Unity Ads package (UnityEngine.Advertisements): no ad is ever ready unless a test sets
// Advertisement.TestAdReady; Show answers through the callback at once (Failed when no ad is ready).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        // Test-only switch: nothing in src/ or host/ sets it.
        public static bool TestAdReady;

        private static bool initialized;

        public static bool isShowing { get { return false; } }

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        public static bool isReady(string placementId = null)
        {
            return initialized && TestAdReady;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = isReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
            if (options != null && options.resultCallback != null)
                options.resultCallback(result);
        }

        internal static void Reset()
        {
            TestAdReady = false;
            initialized = false;
        }
    }
}
