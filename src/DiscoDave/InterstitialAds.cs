/*
 * Shows an interstitial ad on every skips-th request, unless the ad-removal product was bought or
 * no interstitial is ready.
 */
using UnityEngine;
using FENBENOR;

namespace DiscoDave {
    public class InterstitialAds {
        IAds _ads;

        int _skips;
        int _show_interstitial_calls;

        PlayerProfile _playerProfile;

        public InterstitialAds(IAds ads, PlayerProfile playerProfile, int skips) {
            _ads = ads;

            _skips = skips;

            _playerProfile = playerProfile;

            _show_interstitial_calls = 0;
        }

        public void ShowInterstitial() {
            bool bought = _playerProfile.HasBoughtProduct(IAPs.AdRemoval.Id);
            // The counter advances on every call, even when the ad is not shown; with skips 3,
            // calls 3, 6 and 9 qualify, and skips must be nonzero.
            bool showNext = (++_show_interstitial_calls) % _skips == 0;
            bool hasInterstitial = _ads.HasInterstitial();
            bool shouldShow = !bought && hasInterstitial && showNext;
            if (shouldShow) {
                _ads.ShowInterstitial();
            }
        }
    }
}
