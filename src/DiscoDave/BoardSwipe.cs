/*
 * A board-space swipe; Direction counts only when HasValue is true.
 */
using UnityEngine;

namespace DiscoDave {
  public struct BoardSwipe {
    public bool HasValue { get; set; }
    public Vector3 Direction { get; set; }
  }
}
