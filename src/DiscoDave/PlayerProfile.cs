/*
 * Stores player progress in Unity PlayerPrefs under fixed keys and under prefixed per-character
 * and per-product keys. Flags are kept as ints 1 or 0, scores as ints, and the free-gift time as a
 * tick string, since PlayerPrefs holds only ints, floats and strings. Only the flag setters save
 * to disk at once; other writes rely on a later Save call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DiscoDave {
    public class PlayerProfile {
        // player profile keys
        const string ADS_REMOVED = "AdsRemoved";
        const string PLAYED_TUTORIAL = "PlayedTutorial";
        const string RATED_US = "RatedUs";

        const string SCORE = "Score";
        const string HIGHSCORE = "Highscore";

        const string SELECTED_CHARACTER = "SelectedCharacter";

        const string CHARACTER_PREFIX = "Character.";
        const string PRODUCT_PREFIX = "Product.";

        const string COINS = "Coins";
        const string FREE_GIFT = "FreeGift";

        string _defaultCharacterId;

        public PlayerProfile(string defaultCharacterId) {
            _defaultCharacterId = defaultCharacterId;
        }

        public bool PlayedTutorial {
            // A missing key reads as false, as does any stored value other than 1.
            get { return PrefsHasSet(PLAYED_TUTORIAL, 1); }
            set { PrefsSet(PLAYED_TUTORIAL, value ? 1 : 0); }
        }

        public bool RatedUs {
            get { return PrefsHasSet(RATED_US, 1); }
            set { PrefsSet(RATED_US, value ? 1 : 0); }
        }

        public string SelectedCharacterId {
            // Falls back to the default id given to the constructor until a selection is stored.
            get { return PlayerPrefs.GetString(SELECTED_CHARACTER, _defaultCharacterId); }
            set { PlayerPrefs.SetString(SELECTED_CHARACTER, value); }
        }

        public int Coins {
            get { return PlayerPrefs.GetInt(COINS, 0); }
            set { PlayerPrefs.SetInt(COINS, value); }
        }

        bool PrefsHasSet(string key, int value) {
            return PlayerPrefs.HasKey(key) && PlayerPrefs.GetInt(key) == value;
        }

        void PrefsSet(string key, int value) {
            PlayerPrefs.SetInt(key, value);
            PlayerPrefs.Save();
        }

        public long GetScore() {
            return PlayerPrefs.GetInt(SCORE, 0);
        }

        public long GetHighscore() {
            return PlayerPrefs.GetInt(HIGHSCORE, 0);
        }

        public void SubmitScore(long score) {
            // The cast keeps the low 32 bits, so scores beyond int range wrap. The score is
            // written before comparing: with a highscore of 120, a score of 150 sets both keys to
            // 150, while 90 updates only Score.
            PlayerPrefs.SetInt(SCORE, (int)score);

            long highscore = GetHighscore();
            if (score > highscore) {
                PlayerPrefs.SetInt(HIGHSCORE, (int)score);
            }
        }

        public void UnlockCharacter(string characterId) {
            string key = CHARACTER_PREFIX + characterId;
            PlayerPrefs.SetInt(key, 1);
        }

        public bool HasUnlockedCharacter(string characterId) {
            string key = CHARACTER_PREFIX + characterId;
            // Any stored value counts as unlocked, unlike HasBoughtProduct, which needs exactly 1.
            return PlayerPrefs.HasKey(key);
        }

        public int GetUnlockedCharactersCount(ICollection<CharacterData> charData) {
            int count = 0;
            foreach (CharacterData characterData in charData) {
                if (HasUnlockedCharacter(characterData.Id)) {
                    count++;
                }
            }
            return count;
        }

        public void AddCoins(int value) {
            Coins = Coins + value;
        }

        public long NextFreeGift() {
            string nowTicks = DateTime.Now.Ticks.ToString();
            // An unset key defaults to the current time, so a first gift is due at once; a stored
            // string that is not a number makes Int64.Parse throw.
            string pref = PlayerPrefs.GetString(FREE_GIFT, nowTicks);
            return Int64.Parse(pref);
        }

        public void SetNextFreeGift(long time) {
            PlayerPrefs.SetString(FREE_GIFT, time.ToString());
        }

        public void BoughtProduct(string productId) {
            string key = PRODUCT_PREFIX + productId;
            PlayerPrefs.SetInt(key, 1);
        }

        public bool HasBoughtProduct(string productId) {
            string key = PRODUCT_PREFIX + productId;
            return PlayerPrefs.GetInt(key, 0) == 1;
        }

        public void Clear() {
            // Removes every PlayerPrefs key for the app, not only those named here.
            PlayerPrefs.DeleteAll();
        }

        public void Save() {
            PlayerPrefs.Save();
        }
    }
}
