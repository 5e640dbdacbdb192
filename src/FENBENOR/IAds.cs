/*
 * Ads contract: boolean queries for interstitials and rewarded videos, and calls that show each,
 * the video taking a callback.
 */
using System;

namespace FENBENOR {
    public interface IAds {
        bool HasInterstitial();
        void ShowInterstitial();
        bool HasRewardedVideo();
        void ShowRewardedVideo(Action onWatched);
    }
}
