/*
 * Runs tutorial steps strictly in order. Consume compares an event only with the first pending
 * step; on a match it runs that step's action and drops the step, and it ignores any other event.
 * Length stays the step count given at construction, while Count falls as steps complete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DiscoDave {
  public class EventedTutorial : ITutorial {
    LinkedList<TutorialStep> _expectedEvents;
    public EventedTutorial(IEnumerable<TutorialStep> handlers) {
      _expectedEvents = new LinkedList<TutorialStep>(handlers);
      Length = handlers.Count();
    }

    public int Length { get; private set; }

    public int Count{
      get { return _expectedEvents.Count; }
    }

    public void Consume(TutorialEvent evnt) {
      if(_expectedEvents.First != null){
        var expectedEvent = _expectedEvents.First.Value;
        if(expectedEvent.TutorialEvent.Equals(evnt)){
          expectedEvent.Action.Invoke();
          _expectedEvents.RemoveFirst();
        }
      }
    }
  }
}
