/*
 * Maps character events to tutorial events through a fixed table filled once in the static
 * constructor; only DaveHitGround, DaveAtMaxHeight and DaveMoved have entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DiscoDave {
  public static class TutorialEventTranslator {
    private static Dictionary<CharacterEvent, TutorialEvent> _characterEvents;

    static TutorialEventTranslator(){
      // Add throws on a duplicate key, so each character event may appear only once in the table.
      _characterEvents = new Dictionary<CharacterEvent, TutorialEvent>();
      _characterEvents.Add(CharacterEvent.DaveHitGround, TutorialEvents.DaveHitGround);
      _characterEvents.Add(CharacterEvent.DaveAtMaxHeight, TutorialEvents.DaveAtMaxHeight);
      _characterEvents.Add(CharacterEvent.DaveMoved, TutorialEvents.DaveMoved);
    }

    public static TutorialEvent Translate(CharacterEvent characterEvent){
      TutorialEvent result;
      // TryGetValue writes the default value when the key is missing, so Empty is returned then.
      return _characterEvents.TryGetValue(characterEvent, out result) ? result : TutorialEvents.Empty;
    }
  }
}
