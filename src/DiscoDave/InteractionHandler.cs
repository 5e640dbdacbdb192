/*
 * Drains a queue of objects, calling the handler registered for each object's tag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DiscoDave {
  public class InteractionHandler {
    private Dictionary<string, Action<GameObject>> _handleInteractions;

    public InteractionHandler(Dictionary<string, Action<GameObject>> handleInteractions) {
      _handleInteractions = handleInteractions;
    }

    public void Handle(Queue<GameObject> interactableObject) {

      while(interactableObject.Count > 0) {
        GameObject interaction = interactableObject.Dequeue();
        // A tag with no handler makes the indexer throw KeyNotFoundException, which leaves the
        // later objects in the queue.
        _handleInteractions[interaction.tag].Invoke(interaction);
      }
    }
  }
}
