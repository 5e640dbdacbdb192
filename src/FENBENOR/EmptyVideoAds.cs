using System;
using UnityEngine;

namespace FENBENOR {
    /// <summary>
    /// null Objects pattern.
	/// Called in Ads flow when no video advertisements are present (app is browsing whole list of videos and none of them has ad).
	/// Should not be instantiated manually - Ads handlers flow will use it. 
    /// </summary>
    public class EmptyVideoAds: IVideoAds {
        /// <summary>
        /// Always false, which is what makes it the picker's fallback.
        /// </summary>
        public bool HasAd() {
            return false;
        }

        /// <summary>
        /// Never invokes onCompleteCallback, so no reward is granted.
        /// </summary>
        public void ShowAd(Action onCompleteCallback) {
            
        }
    }
}
