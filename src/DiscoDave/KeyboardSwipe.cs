/*
 * Turns an arrow-key press into a one-frame swipe in that direction, with a fresh id from the
 * shared IdSource.
 */
using UnityEngine;
using FENBENOR;

namespace DiscoDave {
    public class KeyboardSwipe : ISwipeSource {
        IdSource _idSource;

        public KeyboardSwipe(IdSource idSource) {
            _idSource = idSource;
        }

        public Swipe Update() {
            Swipe result = new Swipe();

            // GetKeyDown is true only on the frame of the press, and the else chain gives left,
            // right, up, down priority, so at most one id is drawn per frame.
            if (Input.GetKeyDown(KeyCode.LeftArrow)) {
                result.Direction = Vector3.left;
                result.Id = _idSource.NextId();
            } else if (Input.GetKeyDown(KeyCode.RightArrow)) {
                result.Direction = Vector3.right;
                result.Id = _idSource.NextId();
            } else if (Input.GetKeyDown(KeyCode.UpArrow)) {
                result.Direction = Vector3.up;
                result.Id = _idSource.NextId();
            } else if (Input.GetKeyDown(KeyCode.DownArrow)) {
                result.Direction = Vector3.down;
                result.Id = _idSource.NextId();
            }

            result.HasValue = result.Direction != Vector3.zero;

            return result;
        }
    }
}
