/*
 * Keeps a UI Text showing the translation of DefaultText, plus a translated suffix when one is
 * set, and refreshes on enable, on each Translate event and on SetAddedText.
 */
using UnityEngine;
using UnityEngine.UI;

public class TranslateText : MonoBehaviour {

	public string DefaultText = string.Empty;
	private string addedText = string.Empty;

	void Awake () {
		if (DefaultText == string.Empty) {
			DefaultText = GetComponent<Text> ().text;
		}
	}

	void OnEnable () {
		EventManager.StartListening ("Translate", HandleTranslate);
		ShowText ();
	}

	void OnDisable () {
		EventManager.StopListening ("Translate", HandleTranslate);
	}

	void HandleTranslate (GameEventArg evt) {
		ShowText ();
	}

	public void SetAddedText (string added) {
		addedText = added;
		ShowText ();
	}

	private void ShowText () {
		// Without a locale controller the text is left as it is.
		if (MyboxLocaleController.Instance == null) return;
		string text = MyboxLocaleController.Instance.Translate (DefaultText);
		if (addedText != string.Empty) {
			text += " " + MyboxLocaleController.Instance.Translate (addedText);
		}
		GetComponent<Text> ().text = text;
	}
}
