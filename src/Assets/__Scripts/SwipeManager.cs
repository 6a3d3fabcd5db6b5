/*
 * Turns quick swipes into single moves during play. A touch start is recorded, and the first Moved
 * update that travels far enough, fast enough, picks the dominant axis and calls the matching
 * EndlessDodge move.
 */
using UnityEngine;

public class SwipeManager : MonoBehaviour
{
	Vector2 fingerStartPos = Vector2.zero;
	float fingerStartTime;
	bool isSwipe;
	/// <summary>
	/// Distance is in screen pixels and time in seconds. All touches share these fields, so a
	/// second finger's Began overwrites the first finger's start.
	/// </summary>
	float minSwipeDist = 20;
	float maxSwipeTime = 0.6f;

	private void Update() {
			if (EndlessDodge.Instance != null && EndlessDodge.Instance.gameStarted && !EndlessDodge.Instance.isGameOver && !EndlessDodge.Instance.isWarping && Input.touchCount > 0) {
				foreach (Touch touch in Input.touches) {
				   switch (touch.phase) {
				    case TouchPhase.Began:
				    	isSwipe = true;
				    	fingerStartTime = Time.time;
				    	fingerStartPos = touch.position;
				    break;

				    case TouchPhase.Canceled:
				    	isSwipe = false;
				    break;

				    case TouchPhase.Ended:
				    break;

				    case TouchPhase.Moved:
				    	float gestureTime = Time.time - fingerStartTime;
				    	float gestureDist = (touch.position - fingerStartPos).magnitude;

				    	if (isSwipe && gestureTime < maxSwipeTime && gestureDist > minSwipeDist){
				    		isSwipe = !EndlessDodge.Instance.canMoveCosIsIdle; // one move a swipe; kept while the last move runs
				    		Vector2 direction = touch.position - fingerStartPos;
				    		Vector2 swipeType = Vector2.zero;

				    		// Ties go to the vertical axis. For example, from (100,100) to
				    		// (140,110) in 0.2 s the distance is about 41, above 20, and |40| >
				    		// |10|, so MoveRight is called.
				    		if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y)){
				    			swipeType = Vector2.right * Mathf.Sign(direction.x);
				    		} else {
				    			swipeType = Vector2.up * Mathf.Sign(direction.y);
				    		}

				    		if (swipeType.x != 0.0f){
				    			if (swipeType.x > 0.0f){
				    				EndlessDodge.Instance.MoveRight();
				    			} else {
                                    EndlessDodge.Instance.MoveLeft();
				    			}
				    		}
				    		if (swipeType.y != 0.0f){
				    			if (swipeType.y > 0.0f){
                                    EndlessDodge.Instance.MoveUp();
				    			} else {
                                    EndlessDodge.Instance.MoveDown();
				    			}
				    		}
				    	}
				    break;
				   }
				}
			}
	}
}
