// Stand-in for the Chartboost SDK: a location has an ad once asked to cache, watched to the end at once.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK {
    public sealed class CBLocation {
        public static readonly CBLocation Default = new CBLocation("Default");

        private readonly string _name;

        private CBLocation(string name) {
            _name = name;
        }

        public override string ToString() {
            return _name;
        }
    }

    public static class Chartboost {
        private static readonly HashSet<CBLocation> _interstitials = new HashSet<CBLocation>();
        private static readonly HashSet<CBLocation> _rewardedVideos = new HashSet<CBLocation>();

        static Chartboost() {
            Engine.Resetting += () => {
                _interstitials.Clear();
                _rewardedVideos.Clear();
                didInitialize = null;
                didCloseRewardedVideo = null;
            };
        }

#pragma warning disable CS0414 // nothing here initialises the SDK
        public static event Action<bool> didInitialize;
#pragma warning restore CS0414
        public static event Action<CBLocation> didCloseRewardedVideo;

        /// <summary>
        /// Caching here is immediate, so hasInterstitial is true at once; Chartboost downloads the
        /// ad in the background first.
        /// </summary>
        public static void cacheInterstitial(CBLocation location) {
            _interstitials.Add(location);
        }

        public static bool hasInterstitial(CBLocation location) {
            return _interstitials.Contains(location);
        }

        public static void showInterstitial(CBLocation location) {
            Show(_interstitials, location);
        }

        public static void cacheRewardedVideo(CBLocation location) {
            _rewardedVideos.Add(location);
        }

        public static bool hasRewardedVideo(CBLocation location) {
            return _rewardedVideos.Contains(location);
        }

        public static void showRewardedVideo(CBLocation location) {
            if (Show(_rewardedVideos, location)) {
                // Raised at once with nothing displayed; Chartboost raises it only when the user
                // closes the shown video.
                didCloseRewardedVideo?.Invoke(location);
            }
        }

        private static bool Show(HashSet<CBLocation> cached, CBLocation location) {
            bool ready = cached.Contains(location);
            if (ready) {
                Debug.Log("Chartboost: ad shown");
            }
            return ready;
        }
    }
}
