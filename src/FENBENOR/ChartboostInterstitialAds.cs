using ChartboostSDK;



namespace FENBENOR {
    /// <summary>
    /// Supports CharboostAds' interstitial ads. You don't need any additional Chartboost gameObject than ChartboostInit to use this. 
	/// </summary>
    public class ChartboostInterstitialAds : IInterstitialAds {
        public ChartboostInterstitialAds() {
            Chartboost.didInitialize += Initialized;
        }

        /// <summary>
        /// Subscribed in the constructor, so this caches an interstitial once the SDK reports a
        /// successful init.
        /// </summary>
        void Initialized(bool done) {
            if (done) {
                Chartboost.cacheInterstitial(CBLocation.Default);
            }
        }

        /// <summary>
        /// Each check also asks the SDK to cache, so a miss now may become an ad on a later call.
        /// </summary>
        public bool HasAd() {
            Chartboost.cacheInterstitial(CBLocation.Default);
            return Chartboost.hasInterstitial(CBLocation.Default);
        }

        public void ShowAd() {
            Chartboost.showInterstitial(CBLocation.Default);
        }
    }
}
