/*
 * Value struct pairing an availability flag with a rewarded coin count, no behaviour.
 */
namespace DiscoDave {
    public struct RewardedVideosStats {
        public bool VideoAvailable { get; set; }
        public int RewardedCoins { get; set; }
    }
}
