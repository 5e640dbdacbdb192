/*
 * Value struct holding one flag and two coin counts, with no behaviour.
 */
namespace DiscoDave {
  public struct LoterryUnlockDetails {
    public bool EnoughCoinsForUnlock { get; set; }
    public int UnlockCoins { get; set; }
    public int RequiredCoinsForNextUnlock { get; set; }
  }
}
