using System.Collections.Generic;
using UnityEngine;

namespace DiscoDave {
  public static class TutorialEventTranslator {
    private static Dictionary<CharacterEvent, TutorialEvent> _characterEvents;

    static TutorialEventTranslator(){
      _characterEvents = new Dictionary<CharacterEvent, TutorialEvent>();
      _characterEvents.Add(CharacterEvent.DaveHitGround, TutorialEvents.DaveHitGround);
      _characterEvents.Add(CharacterEvent.DaveAtMaxHeight, TutorialEvents.DaveAtMaxHeight);
      _characterEvents.Add(CharacterEvent.DaveMoved, TutorialEvents.DaveMoved);
    }

    public static TutorialEvent Translatate(CharacterEvent cevent){
      var result = TutorialEvents.Empty;
      // TryGetValue writes the default value when the key is missing, which replaces Empty with
      // that default.
      _characterEvents.TryGetValue(cevent, out result);
      return result;
    }
  }
}
