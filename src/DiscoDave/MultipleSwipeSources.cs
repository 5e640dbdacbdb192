/*
 * Combines swipe sources in constructor order: the first to report a swipe wins, and sources after
 * it are not updated that frame.
 */
using UnityEngine;
using FENBENOR;

namespace DiscoDave {
    public class MultipleSwipeSources : ISwipeSource {
        Swipe EMPTY = new Swipe();
        
        ISwipeSource[] _sources;

        public MultipleSwipeSources(params ISwipeSource[] sources) {
            _sources = sources;
        }

        public Swipe Update() {
            foreach (var s in _sources) {
                var result = s.Update();
                if (result.HasValue) return result;
            }

            return EMPTY;
        }
    }
}
