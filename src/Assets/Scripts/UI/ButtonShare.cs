/*
 * Sets the share button's first child image to the Android icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonShare : MonoBehaviour {

	public Sprite iOSIcon;

	public Sprite androidIcon;

	void Start () {
		transform.GetChild(0).GetComponent<Image>().sprite = androidIcon;
	}
	
}
