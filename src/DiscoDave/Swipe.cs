using UnityEngine;

namespace DiscoDave {
    /// <summary>
    /// A default Swipe has no value. Id tells one swipe from the next.
    /// </summary>
    public struct Swipe {
        public bool HasValue { get; set; }
        public int Id { get; set; }
        public Vector3 Direction { get; set; }
    }
}
