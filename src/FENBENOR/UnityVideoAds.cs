using System;
using UnityEngine.Advertisements;

namespace FENBENOR {
    /// <summary>
    /// Supports Unity ads.
	/// You need to enable Unity ads support in Unity preferences and from online dashboards.
    /// </summary>
    public class UnityVideoAds: IVideoAds {
        private string _zoneId;
        private ShowOptions _options;
        private Action _onWatchComplete;

        public UnityVideoAds() {
            _options = new ShowOptions();
            // A null zone means Advertisement.Show uses the default placement.
            _zoneId = null;
            _options.resultCallback = VideoWatched;
        }


        public bool HasAd() {
            // Checks the default placement, matching the null zone used in ShowAd.
            return Advertisement.IsReady();
        }

        public void ShowAd(Action onCompleteCallback) {
            _onWatchComplete = onCompleteCallback;
            Advertisement.Show(_zoneId, _options);
        }

        /// <summary>
        /// Only a Finished result rewards. Skipped or failed results leave the callback set for the
        /// next ShowAd to replace.
        /// </summary>
        void VideoWatched(ShowResult result) {
            if (result == ShowResult.Finished && _onWatchComplete != null) {
                _onWatchComplete();
                // The callback is cleared after firing so a duplicate result cannot grant the
                // reward twice.
                _onWatchComplete = null;
            }
        }

    }
}
