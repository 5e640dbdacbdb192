/*
 * Video ad contract: a boolean HasAd query and a ShowAd that takes a completion callback.
 */
using System;

namespace FENBENOR {
    public interface IVideoAds {
        bool HasAd();
        void ShowAd(Action onCompleteCallback);
    }
}
