// Stand-in for the Unity Ads SDK: an ad is always ready and is watched to the end at once.
using System;

namespace UnityEngine.Advertisements {
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement {
        public static bool IsReady() {
            return true;
        }

        public static void Show(string placementId, ShowOptions showOptions) {
            Debug.Log("Unity Ads: ad shown");
            showOptions.resultCallback(ShowResult.Finished);
        }
    }
}
