/*
 * Picks the game language, loads a semicolon-separated word list for it from Resources, and
 * rewrites the text of the listed UI objects through that list. Awake settles Language first, from
 * a saved override or the device setting. Start then loads the matching dictionary before
 * translating the scene. After Language changes, ReloadDictionary must run again for Translate to
 * follow. Translate returns the key itself when there is no entry, so untranslated text stays as
 * written.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MyboxLocaleController : MonoBehaviour {

 	/// <summary>
 	/// Step in font size points used by CalculateFontSizeForUIText, which adds or removes one, two
 	/// or three steps.
 	/// </summary>
 	private const int FONTSIZE_MODIFICATION = 30;

	public SystemLanguage Language = SystemLanguage.English;
	private Dictionary<string, string> Dictionary;

	public bool ForceLanguage = false;

	//------
	public static MyboxLocaleController Instance;

	//------FONTS for objects to translate
	public bool AutoDetectObjectesToTranslate = false;
	public List<GameObject> ObjectsToTranslate = new List<GameObject>();
	public Font RussianFont;
	public Font ChineseFont;
	public Font JapaneseFont;
	public Font KoreaFont;
	public Font DefaultFont;

	private void Awake(){
		Instance = this;

		//we need to get original language in any case
		if (PlayerPrefs.HasKey ("FORCE_LANGUAGE")) {
			ForceLanguage = true;
			switch (PlayerPrefs.GetString ("FORCE_LANGUAGE")) {
				case "English": Language = SystemLanguage.English; break;
				case "Russian": Language = SystemLanguage.Russian; break;
				case "French": Language = SystemLanguage.French; break;
				case "German": Language = SystemLanguage.German; break;
				case "Portuguese": Language = SystemLanguage.Portuguese; break;
				case "Spanish": Language = SystemLanguage.Spanish; break;
				case "Italian": Language = SystemLanguage.Italian; break;
				case "Chinese": Language = SystemLanguage.Chinese; break;
				case "Korean": Language = SystemLanguage.Korean; break;
				case "Japanese": Language = SystemLanguage.Japanese; break;
			}
		}

		if (!ForceLanguage) {
			Language = Application.systemLanguage;
		}

		// Both Chinese variants collapse to Chinese, so one dictionary file serves them.
		if (Language == SystemLanguage.ChineseSimplified || Language == SystemLanguage.ChineseTraditional || Language == SystemLanguage.Chinese) {
			Language = SystemLanguage.Chinese;
		}
	}

	private void Start () {
		ReloadDictionary ();
		TranslateScene ();
	} 

	
	public void ReloadDictionary() {
		try {
			// The file name is the enum name, so Russian loads Dictionaries/Russian. If the asset
			// is missing, reading its text throws after Dictionary has been reset, which leaves it
			// empty so every lookup returns its key.
			TextAsset textAsset = (TextAsset)Resources.Load ("Dictionaries/" + Language);
			Dictionary = new Dictionary<string, string>();
			// Splits on each character of the platform newline. Empty pieces and lines starting
			// with # are skipped below, and Trim removes any stray carriage return at a line end.
			foreach (string s in textAsset.text.Split(System.Environment.NewLine.ToCharArray())) {
				try {
					if (s == string.Empty || s[0].ToString() == "#") continue;
					string[] elems = s.Split (";".ToCharArray ());
					// Key and value are both trimmed and lowercased, so "Play ; Jugar" stores play
					// -> jugar. A line without a semicolon, or a repeat of a key already added,
					// throws; the inner catch skips only that line, so the first entry for a key
					// wins.
					Dictionary.Add(elems[0].Trim().ToLower(), elems[1].Trim().ToLower());
				} catch (System.Exception) {
				}
			}
		} catch (System.Exception) {
		}
	}

	public void TranslateScene(){
		foreach(GameObject go in ObjectsToTranslate) {
			
			if (go != null) {

				Text uiText = go.GetComponent<Text>();

				if (uiText != null) {
					// using the originalText that was stored at awake instead of the actual text content
					if (uiText.GetComponent<TextFieldSettings>() != null && uiText.GetComponent<TextFieldSettings>().originalText != string.Empty)
						uiText.text = Translate (uiText.GetComponent<TextFieldSettings>().originalText);
					else
						uiText.text = Translate (uiText.text);

					TextFieldSettings tf = uiText.transform.GetComponent<TextFieldSettings> ();
					if (tf != null) {

						uiText.transform.GetComponent<TextFieldSettings> ().AdjustText ();
					}
				}
			}
		}
	}

	public string Translate(string key) {
		return _TranslateString (key);
	}

	public string Translate(string key, Text ui_text) {
		return _TranslateString (key);
	}

	private string _TranslateString(string key) {
		// Stored keys are lowercase and the lookup is exact, so a key containing capitals comes
		// back unchanged.
		if (Dictionary != null && Dictionary.ContainsKey(key)){
			return Dictionary[key];
		}
		return key;
	}

	/// <summary>
	/// Calculates the size of the font size for UI text.
	/// </summary>
	/// <returns>The size of the font size for UI text.</returns>
	/// <param name="original">Original.</param>
	/// <param name="translation">Translation.</param>
	/// <param name="ui_text">Ui text.</param>
	private int CalculateFontSizeForUIText(string original, string translation, Text ui_text) {
		// Ratio of source length to translated length. For 10 vs 25 characters it is 0.4, below
		// 0.5, so the size drops by three steps (90). For 10 vs 8 it is 1.25, inside the 1 to 1.3
		// band, so the size is unchanged.
		float characterDifference = (float)original.Length / translation.Length;

		if (characterDifference < 0.5) {
			return ui_text.fontSize - (FONTSIZE_MODIFICATION * 3);
		} else if(characterDifference < 0.8){
			return ui_text.fontSize - (FONTSIZE_MODIFICATION * 2);
		} else if(characterDifference < 1){
			return ui_text.fontSize - FONTSIZE_MODIFICATION;
		} else if(characterDifference > 3){
			return ui_text.fontSize + (FONTSIZE_MODIFICATION * 3);
		} else if(characterDifference > 2){
			return ui_text.fontSize + (FONTSIZE_MODIFICATION * 2);
		} else if(characterDifference > 1.3){
			return ui_text.fontSize + FONTSIZE_MODIFICATION;
		}
		return ui_text.fontSize;
	}
}
