/*
 * Shrinks a UI Text's font size one step at a time until an estimated width fits MaxWidth,
 * starting each call from the size captured in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextFieldSettings : MonoBehaviour {

	private const float CHARACTER_WIDTH = 0.6f; // width of a character, in font sizes

	public string originalText = string.Empty;
	public float MaxWidth = 600;
	private int originalFontSize;

	void Awake () {
		Text text = GetComponent<Text> ();
		originalText = text.text;
		originalFontSize = text.fontSize;
	}

	public void AdjustText () {
		Text text = GetComponent<Text> ();
		text.fontSize = originalFontSize;
		// E.g. 20 characters at size 60 give 720 > 600, so the size drops to 50, where the width
		// is exactly 600.
		while (text.fontSize > 1 && text.text.Length * text.fontSize * CHARACTER_WIDTH > MaxWidth) {
			text.fontSize--;
		}
	}
}
