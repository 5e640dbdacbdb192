using System;

namespace FENBENOR {
    /// <summary>
    /// Supports AdColony video ads.
	/// Use zone name as zoneId. 
	/// Ads proxy does not pick a zone from a list of available ones automatically, so you need to pass it here.
    /// </summary>
    public class AdColonyVideoAds : IVideoAds {
        private string _appId;
        private string _zoneId;
        /// <summary>
        /// Only the last ShowAd callback is kept, and a later ShowAd overwrites it.
        /// </summary>
        private Action _onWatchComplete;

        public AdColonyVideoAds(string appId, string zoneId) {
            _appId = appId;
            _zoneId = zoneId;
            AdColony.Configure("1.0", _appId, new string[]{ _zoneId });
            // The handler subscribes once per instance, so each instance reacts to every finished
            // video from the SDK.
            AdColony.OnVideoFinished += OnVideoFinished;
        }

        public bool HasAd() {
            return AdColony.IsVideoAvailable(_zoneId);
        }

        public void ShowAd(Action onCompleteCallback) {
            _onWatchComplete = onCompleteCallback;
            AdColony.ShowVideoAd(_zoneId);
        }

        /// <summary>
        /// The callback runs only when the SDK reports the ad was shown. It is not cleared
        /// afterwards, so a later finish event would invoke it again.
        /// </summary>
        void OnVideoFinished(bool adWasShown) {
            if (adWasShown && _onWatchComplete != null) {
                _onWatchComplete();
            }
        }
    }
}
