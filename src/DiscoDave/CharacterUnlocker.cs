/*
 * Unlocks characters in the player profile by two paths. A store purchase maps its product id to a
 * character IAP and unlocks that character. The coin lottery draws a character with UnlockRandom,
 * and CoinsUnlock then records it and takes 100 coins. Every unlock goes through UnlockCharacter,
 * which ignores ids missing from the character list. The detail methods report whether a character
 * is owned, either in the profile or by the shop's meta, and how the coin balance compares with
 * the lottery price.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DiscoDave {
  public struct LotteryExtraction {
    public CharacterData Character { get; set; }
    public bool IsNew { get; set; }
  }

  public class CharacterUnlocker {
    const int UNLOCK_COINS = 100;

    FENBENOR.IAP.Shop _shop;
    PlayerProfile _playerProfile;
    List<CharacterIAP> _allCharacterIAPs;
    List<CharacterData> _allCharacters;

    public CharacterUnlocker(FENBENOR.IAP.Shop shop, PlayerProfile playerProfile, IEnumerable<CharacterIAP> characterIAPs, IEnumerable<CharacterData> allCharacters) {
      _shop = shop;
      _playerProfile = playerProfile;
      _allCharacters = allCharacters.ToList();
      _allCharacterIAPs = characterIAPs.ToList();
    }

    public void IAPUnlock(string productId) {
      var iap = GetIAPForProduct(productId);
      UnlockCharacter(iap.CharacterData.Id);
    }

    public void CoinsUnlock(LotteryExtraction extraction) {
      // Coins are taken whenever the id is a known character, whether or not the extraction was
      // marked IsNew.
      if(UnlockCharacter(extraction.Character.Id)) {
        _playerProfile.Coins -= UNLOCK_COINS;
      }
    }

    bool UnlockCharacter(string characterId) {
      if(IsValidCharacter(characterId)) {
        _playerProfile.UnlockCharacter(characterId);
        return true;
      }
      return false;
    }

    public void UnlockAllCharacters() {
      for(int i = 0; i < _allCharacters.Count; i++) {
        UnlockCharacter(_allCharacters[i].Id);
      }
    }

    bool IsValidCharacter(string characterId) {
      return _allCharacters.Exists(x => x.Id == characterId);
    }

    public CharacterUnlockDetails GetCharacterUnlockDetails(string characterId) {
      var iap = GetIAPForCharacter(characterId);
      var meta = _shop.GetMetaForProduct(iap.ShopProduct.Id);
      var unlocked = _playerProfile.HasUnlockedCharacter(characterId) || meta.Owned;

      return new CharacterUnlockDetails() {
        Unlocked = unlocked,
        Character = iap.CharacterData,
        Product = iap.ShopProduct,
        Meta = meta
      };
    }

    public LotteryExtraction UnlockRandom() {
      var unlockedCharacters = _playerProfile.GetUnlockedCharactersCount(_allCharacters);
      Debug.Log(unlockedCharacters + " are unlocked");

      // Random.Range with ints excludes the upper bound, so pos runs from 1 to Count - 1 and index
      // 0 is never drawn; with 5 characters it is 1 to 4.
      int pos = UnityEngine.Random.Range(1, _allCharacters.Count);

      var characterData = _allCharacters[pos];

      return new LotteryExtraction() { Character = characterData, IsNew = !_playerProfile.HasUnlockedCharacter(characterData.Id) };
    }

    CharacterIAP GetIAPForCharacter(string characterId) {
      var index = _allCharacterIAPs.FindIndex(x => x.CharacterData.Id == characterId);
      // Falls back to CharacterIAPs.Empty when no IAP lists the character.
      return index != -1 ? _allCharacterIAPs[index] : CharacterIAPs.Empty;
    }

    CharacterIAP GetIAPForProduct(string productId) {
      var index = _allCharacterIAPs.FindIndex(x => x.ShopProduct.Id == productId);
      return index != -1 ? _allCharacterIAPs[index] : CharacterIAPs.Empty;
    }

    public LoterryUnlockDetails GetLotteryUnlockDetails() {
      var coins = _playerProfile.Coins;
      // RequiredCoinsForNextUnlock is UNLOCK_COINS minus the balance and goes negative when there
      // is a surplus: 130 coins gives -30.
      return new LoterryUnlockDetails() {
        EnoughCoinsForUnlock = coins >= UNLOCK_COINS,
        UnlockCoins = UNLOCK_COINS,
        RequiredCoinsForNextUnlock = UNLOCK_COINS - coins
      };
    }
  }
}
