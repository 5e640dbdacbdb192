/*
 * Per-build settings: feature switches, reward amounts, and the free-gift wait and coin range.
 */
using System;

namespace DiscoDave {
    public struct BuildConfig {
        public bool EnableAnalytics;
        public bool EnableCheats;
        public bool ClearPlayerProfileOnStart;
        public int RewardedVideoCoins;
        public int InterstitialSkips;
        public int RateUsMinScore;
        public TimeSpan FreeGiftUnlockTime;
        public int FreeGiftMinCoins;
        public int FreeGiftMaxCoins;
    }
}
