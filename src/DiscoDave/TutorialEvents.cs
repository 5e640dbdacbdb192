/*
 * Holds the named tutorial events that steps wait for and the translator returns, each built from
 * its own identifier string.
 */
using UnityEngine;

namespace DiscoDave {
  public static class TutorialEvents {
    /// <summary>
    /// These fields are static but not readonly, so assigning one replaces it for every later
    /// reader.
    /// </summary>
    public static TutorialEvent Empty = new TutorialEvent(string.Empty);

    public static TutorialEvent GameStarted = new TutorialEvent("game-started");

    public static TutorialEvent DaveHitGround = new TutorialEvent("dave-hit-ground");
    public static TutorialEvent DaveAtMaxHeight = new TutorialEvent("dave-is-high");
    public static TutorialEvent DaveMoved = new TutorialEvent("dave-moved");

    public static TutorialEvent UserSwiped = new TutorialEvent("user-swiped");

    public static TutorialEvent TutorialColorTimeout = new TutorialEvent("color-timeout");
    public static TutorialEvent TutorialComboTimeout = new TutorialEvent("combo-timeout");
  }
}
