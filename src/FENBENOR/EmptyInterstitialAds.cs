using UnityEngine;

namespace FENBENOR {
    /// <summary>
    /// null Objects pattern.
	/// Called in Ads flow when no interstitial advertisements are present (app is browsing whole list of interstitials and none of them has ad).
	/// Should not be instantiated manually - Ads handlers flow will use it. 
    /// </summary>
    public class EmptyInterstitialAds : IInterstitialAds {
        
        /// <summary>
        /// Always false, so the picker falls back to this instance only when every real network is
        /// empty.
        /// </summary>
        public bool HasAd() {
            return false;
        }

        /// <summary>
        /// Only logs. Nothing is displayed.
        /// </summary>
        public void ShowAd() {
            Debug.Log("empty interstitials show");
        }
    }
}
