/*
 * Groups a character's unlock state with its shop product and product metadata.
 */
using FENBENOR.IAP;

namespace DiscoDave {
  public struct CharacterUnlockDetails {
    public bool Unlocked { get; set; }
    public CharacterData Character { get; set; }
    public ShopProduct Product { get; set; }
    public ShopProductMeta Meta { get; set; }
  }
}
