using System;

namespace FENBENOR {
    /// <summary>
    /// Proxy to use VungleAds.
    /// Supports Vungle video ads.
    /// This network does not support zoneId - so no zoneId is used in constructor. 
    /// </summary>
    public class VungleVideoAds : IVideoAds {
        private Action _onWatchComplete;

        public VungleVideoAds(string androidAppId, string iosAppId) {
            Vungle.init(androidAppId, iosAppId, string.Empty);
            // This is a static event, so every instance receives every finish.
            Vungle.onAdFinishedEvent += OnAdFinished;
        }

        public bool HasAd() {
            return Vungle.isAdvertAvailable();
        }

        public void ShowAd(Action onCompleteCallback) {
            _onWatchComplete = onCompleteCallback;
            // Plays an ad with no user tag. The unnamed arguments are passed as shown and left as
            // they are.
            Vungle.playAd(false, string.Empty, 6);
        }

        void OnAdFinished(AdFinishedEventArgs args) {
            // Only completed views reward, and the callback is cleared so it runs at most once.
            if (args.IsCompletedView && _onWatchComplete != null) {
                _onWatchComplete();
                _onWatchComplete = null;
            }
        }
    }
}
