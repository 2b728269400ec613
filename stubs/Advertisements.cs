// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements). It plays no ad: Show reports the
// result in showResult, Finished unless a test sets another, to the caller's resultCallback.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isInitialized;
        public static ShowResult showResult = ShowResult.Finished;

        public static void Initialize(string gameId) => isInitialized = true;

        public static bool IsReady(string placementId) => isInitialized;

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Ad " + placementId + ": " + showResult);
            options.resultCallback?.Invoke(showResult);
        }
    }
}
