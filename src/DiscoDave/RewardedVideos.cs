/*
 * Reports whether a rewarded video can be offered and how many coins it pays, combining the ad
 * provider's readiness with a per-turn flag that callers set.
 */
using UnityEngine;
using FENBENOR;

namespace DiscoDave {
    public class RewardedVideos {
        IAds _ads;

        PlayerProfile _playerProfile;

        int _rewardedCoins;

        public RewardedVideos(IAds ads, PlayerProfile playerProfile, int rewardedCoins) {
            _ads = ads;

            _playerProfile = playerProfile;

            _rewardedCoins = rewardedCoins;

            // Starts true, so a video can be offered until a caller clears the flag.
            AvailableThisTurn = true;
        }

        public bool AvailableThisTurn { get; set; }

        public RewardedVideosStats Stats() {
            return new RewardedVideosStats {
                VideoAvailable = _ads.HasRewardedVideo() && AvailableThisTurn,
                RewardedCoins = _rewardedCoins,
            };
        }

        public RewardedVideosStats Consume() {
            return Stats();
        }
    }
}
