/*
 * Holds two settings sets and returns Debug's for BuildConfigType.Debug and Release's otherwise.
 * They differ only in analytics, cheats, and the free-gift wait of 6 hours versus 1 minute.
 */
using System;

namespace DiscoDave {
    public static class BuildConfigChooser {
        static BuildConfig Release = new BuildConfig {
            EnableAnalytics = true,
            EnableCheats = false,
            ClearPlayerProfileOnStart = false,
            RewardedVideoCoins = 25,
            InterstitialSkips = 3,
            RateUsMinScore = 20,
            FreeGiftUnlockTime = TimeSpan.FromHours(6),
            FreeGiftMinCoins = 25,
            FreeGiftMaxCoins = 98
        };

        /// <summary>
        /// Cheats on, analytics off, and a free gift every minute.
        /// </summary>
        static BuildConfig Debug = new BuildConfig {
            EnableAnalytics = false,
            EnableCheats = true,
            ClearPlayerProfileOnStart = false,
            RewardedVideoCoins = 25,
            InterstitialSkips = 3,
            RateUsMinScore = 20,
            FreeGiftUnlockTime = TimeSpan.FromMinutes(1),
            FreeGiftMinCoins = 25,
            FreeGiftMaxCoins = 98
        };

        /// <summary>
        /// BuildConfig is a struct, so callers get a copy and changing it leaves the stored sets
        /// alone.
        /// </summary>
        public static BuildConfig Config(BuildConfigType type) {
            return type == BuildConfigType.Debug ? Debug : Release;
        }
    }
}
