using UnityEngine;

public class GamepadHighlight : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Turns the image on once any joystick is reported; nothing here turns it off again.
		if (Input.GetJoystickNames ().Length > 0) {
			transform.GetComponent<UnityEngine.UI.Image> ().enabled = true;
		}
	}
}
