// Stands in for Unity Ads (UnityEngine.Advertisements): no ads are shown. After Initialize every
// placement is ready, and Show reports the video as watched to the end on the next frame.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId)
        {
            isInitialized = true;
            Debug.Log("[Ads] initialized for game " + gameId);
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("[Ads] showing " + placementId);
            Action<ShowResult> callback = options == null ? null : options.resultCallback;
            Engine.NextFrame(() =>
            {
                Debug.Log("[Ads] " + placementId + " finished");
                if (callback != null)
                {
                    callback(ShowResult.Finished);
                }
            });
        }

        /// <summary>For tests: back to not initialized.</summary>
        public static void Reset()
        {
            isInitialized = false;
        }
    }
}
