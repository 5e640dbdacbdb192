/*
 * Scales coin rewards by a fixed factor. X3IfBought gives 3 when the profile records the
 * multiplier product or the shop meta says it is owned, and 1 otherwise, so 20 coins become 60 or
 * stay 20.
 */
using UnityEngine;

namespace DiscoDave {
  public class CoinMultiplier {
    private int _factor;

    public CoinMultiplier(int factor) {
      this._factor = factor;
    }

    public int MultiplyCoins(int coins) {
      return coins * _factor;
    }

    public static CoinMultiplier X3IfBought(PlayerProfile playerProfile, FENBENOR.IAP.Shop shop) {
      string id = IAPs.CoinMultiplier.Id;
      var meta = shop.GetMetaForProduct(id);
      var multiply = playerProfile.HasBoughtProduct(id) || meta.Owned;
      return multiply ? new CoinMultiplier(3) : new CoinMultiplier(1);
    }
  }
}
