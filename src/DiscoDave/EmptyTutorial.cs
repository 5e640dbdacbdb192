/*
 * An ITutorial whose Consume ignores every event it is given.
 */
using UnityEngine;

namespace DiscoDave {
    public class EmptyTutorial : ITutorial {
        public EmptyTutorial() {
        }

        public void Consume(TutorialEvent evnt) {
        }
    }
}
