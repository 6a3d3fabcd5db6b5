/*
 * Lets gamepad navigation pass over a Button's explicit neighbour when that neighbour is inactive
 * or disabled, selecting the nearest selectable in the move direction instead.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GamepadNavigationFailsafe : MonoBehaviour, IMoveHandler{
	
	#region IMoveHandler implementation
	public void OnMove (AxisEventData eventData){
		bool differentDirection = false;
		// Needs a Button on the same object. Only an explicitly set neighbour that is not active
		// and enabled triggers the fallback; a null neighbour changes nothing here.
		Navigation nav = GetComponent<Button>().navigation;
		switch (eventData.moveDir) {

		case MoveDirection.Down:
			if (nav.selectOnDown != null && !nav.selectOnDown.isActiveAndEnabled)
				differentDirection = true;
			break;

			
		case MoveDirection.Up:
			if (nav.selectOnUp != null && !nav.selectOnUp.isActiveAndEnabled)
				differentDirection = true;
			break;

			
		case MoveDirection.Right:
			if (nav.selectOnRight != null && !nav.selectOnRight.isActiveAndEnabled)
				differentDirection = true;
			break;

			
		case MoveDirection.Left:
			if (nav.selectOnLeft != null && !nav.selectOnLeft.isActiveAndEnabled)
				differentDirection = true;	
			break;
		}

		if (differentDirection) {
			// FindSelectable searches from this button along the move vector; when it finds
			// nothing, the selection stays as it is.
			Selectable newSelected = GetComponent<Button>().FindSelectable (new Vector3 (eventData.moveVector.x, eventData.moveVector.y, 0));
			if (newSelected != null){
				newSelected.Select ();
			}
		}
	}
	#endregion
}
