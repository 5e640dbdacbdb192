/*
 * Two-method contract: a boolean HasAd query and a parameterless ShowAd with no result.
 */
namespace FENBENOR {
    public interface IInterstitialAds {
        bool HasAd();
        void ShowAd();
    }
}
