/*
 * Keeps this canvas rect at the 2D camera's native height, with a width that follows the screen's
 * aspect ratio, and recomputes it whenever the resolution changes.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CanvasScaleUpdater : MonoBehaviour {

	private Vector2 currentScreenResolution;

	// Use this for initialization
	void Start () {
		currentScreenResolution = new Vector2 (Screen.width, Screen.height);

		UpdateCanvas ();
	}
	
	// Update is called once per frame
	void Update () {
		if (currentScreenResolution.x != Screen.width || currentScreenResolution.y != Screen.height) {
			currentScreenResolution = new Vector2 (Screen.width, Screen.height);
			UpdateCanvas ();
		}
	}

	private void UpdateCanvas () {
		float skewedHeight = tk2dCamera.Instance.NativeResolution.y;
		// For example, a native height of 768 on a 1920x1080 screen gives an aspect of about 1.78,
		// so the rect becomes about 1365 by 768.
		float aspectRatio = currentScreenResolution.x / currentScreenResolution.y;

		transform.GetComponent<RectTransform> ().sizeDelta = new Vector2 (skewedHeight * aspectRatio, skewedHeight);
	}
}
