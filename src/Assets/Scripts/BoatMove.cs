/*
 * Moves a boat around a loop by chaining one position tween. Each time the tween ends, BoatMoveFun
 * starts a new 5-unit leg from the previous end point, in a direction picked by comparing
 * moveIndex with BoatMoveState values. It then advances the index and sets it back to 0 when it
 * reaches RLGT. Start registers the callback and moves the index to 1 before the first leg ends.
 */
using UnityEngine;

public class BoatMove : MonoBehaviour {
  int moveIndex = 0;
  public TweenPosition tp = null;

  void Start () {
    tp.AddOnFinished(BoatMoveFun);
    moveIndex += 1;
  }

  private void BoatMoveFun() {
    // The tween is rewound before its endpoints change; replaying from its start is what allows
    // each new leg to begin.
    tp.ResetToBeginning();
    switch (moveIndex)  {
          case (int)BoatMoveState.Left:
             // The new leg starts where the previous one ended, so the offsets add up around the
             // loop.
             tp.from = tp.to;
             tp.to = tp.from + Vector3.left * 5;
             tp.PlayForward();
            break;
          case (int)BoatMoveState.Up:
            tp.from = tp.to;
            tp.to = tp.from + Vector3.up * 5;
            tp.PlayForward();
            break;
          case (int)BoatMoveState.Right:
            tp.from = tp.to;
            tp.to = tp.from + Vector3.right * 5;
            tp.PlayForward();
            break;
          case (int)BoatMoveState.Down:
            tp.from = tp.to;
            tp.to = tp.from + Vector3.down * 5;
            tp.PlayForward();
            break;
          // An index that matches no direction starts no tween. The index still advances, but
          // because no tween finishes, this callback is not triggered again.
          default:
            break;
      }
    moveIndex += 1;
    if(moveIndex == (int)BoatMoveState.RLGT){
        moveIndex = 0;
    }
  }

  void Update () {
    
	}
}
