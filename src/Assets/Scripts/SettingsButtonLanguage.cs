/*
 * Cycles the game language from settings. Languages are numbered 1 to 10; 1 is English and also
 * the fallback for any language not listed. A press advances the number, wrapping 10 to 1, and
 * swaps the flag icon. It then forces the new language on the locale controller, reloads and
 * retranslates the scene, stores the choice and raises the Translate event.
 */
using UnityEngine;

public class SettingsButtonLanguage : MonoBehaviour {

	private int currentLanguage = 1;

	public Sprite img_eng;
	public Sprite img_rus;
	public Sprite img_por;
	public Sprite img_spa;
	public Sprite img_chi;
	public Sprite img_fra;
	public Sprite img_ger;
	public Sprite img_ita;
	public Sprite img_jap;
	public Sprite img_kor;

	public UnityEngine.UI.Image Icon;


	void Start()
	{
		// A device language outside the list shows as English, index 1.
		currentLanguage = GetLanguageIndexByLanguage(MyboxLocaleController.Instance.Language);
		Icon.sprite = GetSpriteByLanguageIndex(currentLanguage);
	}

	public void Toggle()
	{
		currentLanguage++;
		// Example: from 10 (Japanese), the next press goes to 1 (English).
		if(currentLanguage > 10)
		{
			currentLanguage = 1;
		}

		Icon.sprite = GetSpriteByLanguageIndex(currentLanguage);
		
		MyboxLocaleController.Instance.ForceLanguage = true;
		MyboxLocaleController.Instance.Language = GetLanguageByIndex(currentLanguage);

		MyboxLocaleController.Instance.ReloadDictionary();
		MyboxLocaleController.Instance.TranslateScene();

		// Stored under FORCE_LANGUAGE as the enum name.
		PlayerPrefs.SetString("FORCE_LANGUAGE", MyboxLocaleController.Instance.Language.ToString());
		PixelDodgeManager.Instance.LanguageWasReset = true;
		EventManager.TriggerEvent("Translate", new GameEventArg());
	}

	/// <summary>
	/// This index-to-flag mapping must stay in step with GetLanguageByIndex and
	/// GetLanguageIndexByLanguage; for example, 9 is Korean in all three.
	/// </summary>
	private Sprite GetSpriteByLanguageIndex(int index)
	{
		switch(index)
		{
			case 2: return img_rus;
			case 3: return img_por;
			case 4: return img_spa;
			case 5: return img_chi;
			case 6: return img_fra;
			case 7: return img_ger;
			case 8: return img_ita;
			case 9: return img_kor;
			case 10: return img_jap;
		}
		return img_eng;
	}

	private SystemLanguage GetLanguageByIndex(int index)
	{
		switch(index)
		{
			case 2: return SystemLanguage.Russian;
			case 3: return SystemLanguage.Portuguese;
			case 4: return SystemLanguage.Spanish;
			case 5: return SystemLanguage.Chinese;
			case 6: return SystemLanguage.French;
			case 7: return SystemLanguage.German;
			case 8: return SystemLanguage.Italian;
			case 9: return SystemLanguage.Korean;
			case 10: return SystemLanguage.Japanese;
		}
		return SystemLanguage.English;
	}

	private int GetLanguageIndexByLanguage(SystemLanguage lang)
	{
		if(lang == SystemLanguage.Russian)
		{
			return 2;
		}
		if(lang == SystemLanguage.Portuguese)
		{
			return 3;
		}
		if(lang == SystemLanguage.Spanish)
		{
			return 4;
		}
		if(lang == SystemLanguage.Chinese)
		{
			return 5;
		}
		if(lang == SystemLanguage.French)
		{
			return 6;
		}
		if(lang == SystemLanguage.German)
		{
			return 7;
		}
		if(lang == SystemLanguage.Italian)
		{
			return 8;
		}
		if(lang == SystemLanguage.Korean)
		{
			return 9;
		}
		if(lang == SystemLanguage.Japanese)
		{
			return 10;
		}
		return 1;
	}
}
