/*
 * Turns raw swipes into board-axis moves. Each new swipe, told apart by Id, is rotated about z by
 * the board tilt and snapped to its stronger axis: x gives right or left, and y gives forward or
 * back along world z. A swipe already seen returns the EMPTY value.
 */
using UnityEngine;

namespace DiscoDave {
  public class BoardSwipeSource {

    private BoardSwipe EMPTY;
    private Swipe _lastConsumedSwipe;
    private float _boardTilt;

    public BoardSwipeSource(float boardTilt) {
      this._boardTilt = boardTilt;
      EMPTY = new BoardSwipe();
    }

    public BoardSwipe Update(Swipe swipe) {
      if(swipe.HasValue && swipe.Id != _lastConsumedSwipe.Id) {
        _lastConsumedSwipe = swipe;
        Vector3 worldDirection = swipe.Direction;
        Vector3 boardDirection = Quaternion.Euler(0f, 0f, _boardTilt) * worldDirection;

        var boardSwipe = new BoardSwipe();
        boardSwipe.HasValue = true;

        // With a tilt of 90, a swipe along x rotates to about (0,1,0) and becomes forward. Equal
        // magnitudes also fall to the y branch, and Mathf.Sign gives 1 for a zero component.
        if(Mathf.Abs(boardDirection.x) > Mathf.Abs(boardDirection.y)) {
          boardSwipe.Direction = Mathf.Sign(boardDirection.x) * Vector3.right;
        } else {
          boardSwipe.Direction = Mathf.Sign(boardDirection.y) * Vector3.forward;
        }

        return boardSwipe;
      }

      return EMPTY;
    }
  }
}
