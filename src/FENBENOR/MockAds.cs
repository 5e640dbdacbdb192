using UnityEngine;
using System.Collections;
using System;

namespace FENBENOR {
    /// <summary>
    /// Ads replacement that mocks any network in the Ads proxy. Use it to debug purposes. 
    /// </summary>
    public class MockAds : IAds {
        private Coroutines _coroutines;

        public MockAds(Coroutines coroutines) {
            _coroutines = coroutines;
        }

        /// <summary>
        /// Always true, so Ads-driven flows can be exercised without a network.
        /// </summary>
        public bool HasInterstitial() {
            return true;
        }

        public bool HasRewardedVideo() {
            return true;
        }

        public void ShowInterstitial() {
            //noop
        }

        /// <summary>
        /// Runs on the coroutine host, so onWatched fires about one second later on the main
        /// thread. It never fires if the host object is destroyed first.
        /// </summary>
        public void ShowRewardedVideo(Action onWatched) {
            _coroutines.StartCoroutine(WaitThenNotify(onWatched));
        }

        IEnumerator WaitThenNotify(Action onWatched) {
            yield return new WaitForSeconds(1);
            onWatched();
        }
    }
}
