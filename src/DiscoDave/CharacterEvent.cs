/*
 * Bounce moments Game reports through OnCharacterEvent: landing, apex and move.
 */
namespace DiscoDave {
  public enum CharacterEvent {
    DaveHitGround, DaveAtMaxHeight, DaveMoved
  }
}
