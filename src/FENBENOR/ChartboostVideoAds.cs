using System;

namespace FENBENOR {
    /// <summary>
    /// Proxy to use ChartboostAds more easily with Ads class.
	/// Supports ChartboostAds video ads. You don't need any additional Chartboost gameObject than ChartboostInit to use this. 
	/// This network does not support zoneId - so no zoneId is used in constructor. 
    /// </summary>
    public class ChartboostVideoAds : IVideoAds {
        private Action _onWatchComplete;
        /// <summary>
        /// Subscribing to the SDK's static events keeps this instance alive for the app's lifetime.
        /// </summary>
        public ChartboostVideoAds() {
            ChartboostSDK.Chartboost.didInitialize += Initialized;
            // This fires on close of any rewarded video at any location, not only completion of
            // the one shown here.
            ChartboostSDK.Chartboost.didCloseRewardedVideo += VideoWatched;
        }

        void Initialized(bool done) {
            if (done) {
                ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.Default);
            }
        }

        public bool HasAd() {
            // Requests caching on every check, so availability can appear on a subsequent call.
            ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.Default);
            return ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.Default);
        }

        public void ShowAd(Action onCompleteCallback) {
            _onWatchComplete = onCompleteCallback;
            ChartboostSDK.Chartboost.showRewardedVideo(ChartboostSDK.CBLocation.Default);
        }

        /// <summary>
        /// The callback is never cleared, so each later rewarded-video close re-invokes the last
        /// onCompleteCallback.
        /// </summary>
        void VideoWatched(ChartboostSDK.CBLocation location) {
            if (_onWatchComplete != null) {
                _onWatchComplete();
            }
        }
    }
}
