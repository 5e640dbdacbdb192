/*
 * Tracks a timed free coin gift: the next due time lives in PlayerProfile as ticks, and the coin
 * amount is rolled in multiples of ten at construction and again after each gift is consumed.
 */
using System;
using UnityEngine;

namespace DiscoDave {
    public struct FreeGiftStatus {
        public bool Available { get; set; }

        public TimeSpan UntilAvailable { get; set; }

        public int Coins { get; set; }
    }

    public class FreeGifter {
        int _minCoins;
        int _maxCoins;
        int _giftCoins;

        TimeSpan _interval;

        PlayerProfile _playerProfile;

        public FreeGifter(PlayerProfile playerProfile, TimeSpan interval, int minCoins, int maxCoins) {
            _minCoins = minCoins;
            _maxCoins = maxCoins;

            _interval = interval;

            _playerProfile = playerProfile;

            _giftCoins = RandomCoins();
        }

        /// <summary>
        /// The int upper bound of Range is exclusive, hence the +1: min 20 and max 100 give
        /// Range(2, 11), so 20 to 100 in steps of 10.
        /// </summary>
        int RandomCoins() {
            // we want to generate just 10s
            return UnityEngine.Random.Range(_minCoins / 10, _maxCoins / 10 + 1) * 10;
        }

        public FreeGiftStatus GetGiftStatus() {
            DateTime availableTime = new DateTime(_playerProfile.NextFreeGift());
            DateTime current = DateTime.Now;
            var stats = new FreeGiftStatus {
                Available = current >= availableTime,
                UntilAvailable = availableTime - current,
                Coins = _giftCoins,
            };
            return stats;
        }

        public FreeGiftStatus ConsumeFreeGift() {
            // Status is read before rescheduling, so Coins is the amount of the gift being
            // consumed.
            var stats = GetGiftStatus();
            ScheduleNextGift();
            return stats;
        }

        void ScheduleNextGift() {
            DateTime now = DateTime.Now;
            DateTime nextGift = now + _interval;
            _playerProfile.SetNextFreeGift(nextGift.Ticks);

            _giftCoins = RandomCoins();
        }
    }
}
