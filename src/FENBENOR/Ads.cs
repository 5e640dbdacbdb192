using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FENBENOR {
    /// <summary>
    /// Ads is a proxy that picks ad network from a list of available networks for ads display. 
    /// Picking logic:
    /// - RandomPicker: sequentially picks random network until it finds one that HasAd()
    /// When no ad network has an ad, empty ads are used, which never HasAd().
	/// </summary>
    public class Ads: IAds {
        private IPicker<IInterstitialAds> _interstitialPicker;
        private IPicker<IVideoAds> _videoPicker;
        /// <summary>
        /// Default for the interstitial picker. Its HasAd is always false, so HasInterstitial
        /// reports false when no network is ready.
        /// </summary>
        private EmptyInterstitialAds EMPTY_INTERSTITIALS = new EmptyInterstitialAds();
        private EmptyVideoAds EMPTY_VIDEOS = new EmptyVideoAds();

        private IInterstitialAds _currentInterstitial;
        private IVideoAds _currentVideo;

        /// <summary>
        /// Both sequences are copied into the pickers here. An empty sequence is allowed, and every
        /// pick then falls back to the empty ads.
        /// </summary>
        public Ads(IEnumerable<IInterstitialAds> interstitials, IEnumerable<IVideoAds> videos) {
            _interstitialPicker = new RandomPicker<IInterstitialAds>(interstitials, x => x.HasAd(), EMPTY_INTERSTITIALS);
            _videoPicker = new RandomPicker<IVideoAds>(videos, x => x.HasAd(), EMPTY_VIDEOS);
        }
            
		
        /// <summary>
        /// This must be called before ShowInterstitial. Only this method sets _currentInterstitial,
        /// and ShowInterstitial throws NullReferenceException while it is still null.
        /// </summary>
        public bool HasInterstitial() {
            _currentInterstitial = _interstitialPicker.Pick();
            return _currentInterstitial.HasAd();
        }

        /// <summary>
        /// Shows whichever network the last HasInterstitial call picked, even if that network has
        /// since lost its ad.
        /// </summary>
        public void ShowInterstitial() {
            _currentInterstitial.ShowAd();
        }
 
        /// <summary>
        /// This must be called before ShowRewardedVideo, because only this method sets
        /// _currentVideo.
        /// </summary>
        public bool HasRewardedVideo() {
            _currentVideo = _videoPicker.Pick();
            return _currentVideo.HasAd();
        }

        public void ShowRewardedVideo(Action onWatched) {
            _currentVideo.ShowAd(onWatched);
        }

    }

    public class EmptyAds : IAds {
        public bool HasInterstitial() {
            return false;
        }

        public void ShowInterstitial() {
            
        }

        public bool HasRewardedVideo() {
            return false;
        }

        public void ShowRewardedVideo(Action onWatched) {
            
        }


    }
}
