/*
 * Pairs a tutorial event with the action EventedTutorial runs when that event arrives in turn.
 */
using System;
using UnityEngine;

namespace DiscoDave {
  public struct TutorialStep {
    public TutorialStep(TutorialEvent evnt, Action action) {
      TutorialEvent = evnt;
      Action = action;
    }
    public TutorialEvent TutorialEvent { get; private set;}
    public Action Action { get; private set; }
  }
}
