/*
 * Tracks a left-button drag as a swipe: pressing records the start position and draws one id, and
 * every held frame reports the direction from that start, flagged valid once the drag exceeds the
 * minimum distance.
 */
using UnityEngine;
using FENBENOR;

namespace DiscoDave {
    public class MouseSwipe : ISwipeSource {
        IdSource _idSource;
        float _minDist;
        Vector3 _currentSwipeStartPos;
        int _currentSwipeId;

        public MouseSwipe(IdSource idSource, float minDist) {
            _idSource = idSource;
            _minDist = minDist;
        }

        public Swipe Update() {
            var result = new Swipe();

            if (Input.GetMouseButtonDown(0)) {
                _currentSwipeStartPos = Input.mousePosition;
                _currentSwipeId = _idSource.NextId();
            }

            if (Input.GetMouseButton(0)) {
                var delta = Input.mousePosition - _currentSwipeStartPos;
                result.HasValue = Vector3.Magnitude(delta) > _minDist;
                result.Direction = Vector3.Normalize(delta);
                // Every frame of one drag reports the same id.
                result.Id = _currentSwipeId;
            }

            return result;
        }

        public static MouseSwipe ResolutionIndependent(IdSource idSource, float swipeMinInches) {
            float dpi = Screen.dpi;
            // Inches times dots per inch gives pixels: 0.25 inches at 320 dpi is 80 pixels.
            float swipeMinDist = swipeMinInches * dpi;
            return new MouseSwipe(idSource, swipeMinDist);
        }
    }
}
