/*
 * Toggles in-game help from settings. PDSaveManager.help of 1 means help is off, so the disabled
 * image is shown and the label gets "off". Turning help on resets every listed showedTutorial flag
 * to 0, and turning it off sets them all to 1. Either way, the data is saved.
 */
using UnityEngine;

public class SettingsButtonHelp : MonoBehaviour {

	private Animator anim;
	private UnityEngine.UI.Text textButton;
	public Transform DisabledImg;
	private bool wasStarted = false;

	void OnEnable()
	{
		// Only refreshes after Start, because textButton is looked up in Start and is null before
		// it.
		if(wasStarted)
		{
			if(PDSaveManager.help == 1)
			{
				DisabledImg.gameObject.SetActive(true);
				textButton.transform.GetComponent<TranslateText>().SetAddedText("off");
			}
			else
			{
				DisabledImg.gameObject.SetActive(false);
				textButton.transform.GetComponent<TranslateText>().SetAddedText("on");
			}
		}
	}

	void Start ()
	{
		anim = transform.GetComponent<Animator>();
		// The label is the first Text among this object and its children.
		textButton = transform.GetComponentsInChildren<UnityEngine.UI.Text>()[0];

		if(PDSaveManager.help == 1)
		{
			DisabledImg.gameObject.SetActive(true);
			textButton.transform.GetComponent<TranslateText>().SetAddedText("off");
		}
		else
		{
			DisabledImg.gameObject.SetActive(false);
			textButton.transform.GetComponent<TranslateText>().SetAddedText("on");
		}
		
		wasStarted = true;
	}

	public void Toggle()
	{
		if(PDSaveManager.help == 1)
		{
			PDSaveManager.help = 0;
			PDSaveManager.showedTutorialCity = 0;
			PDSaveManager.showedTutorialDesert = 0;
			PDSaveManager.showedTutorialForest = 0;
			PDSaveManager.showedTutorialMountain = 0;
			PDSaveManager.showedTutorialSpace = 0;
			PDSaveManager.showedTutorialTemple = 0;
			PDSaveManager.showedTutorialJungle = 0;
			PDSaveManager.showedTutorialAbyss = 0;
            PDSaveManager.showedTutorialStadium = 0;
			PDSaveManager.showedTutorialStars = 0;
			PDSaveManager.showedTutorialSwipe = 0;
			PDSaveManager.showedTutorialUniversal = 0;
			DisabledImg.gameObject.SetActive(false);
			textButton.transform.GetComponent<TranslateText>().SetAddedText("on");
		}
		else
		{
			PDSaveManager.help = 1;
			PDSaveManager.showedTutorialCity = 1;
			PDSaveManager.showedTutorialDesert = 1;
			PDSaveManager.showedTutorialForest = 1;
			PDSaveManager.showedTutorialMountain = 1;
			PDSaveManager.showedTutorialSpace = 1;
			PDSaveManager.showedTutorialTemple = 1;
			PDSaveManager.showedTutorialJungle = 1;
            PDSaveManager.showedTutorialStadium = 1;
			PDSaveManager.showedTutorialAbyss = 1;
			PDSaveManager.showedTutorialStars = 1;
			PDSaveManager.showedTutorialSwipe = 1;
			PDSaveManager.showedTutorialUniversal = 1;
			DisabledImg.gameObject.SetActive(true);
			textButton.transform.GetComponent<TranslateText>().SetAddedText("off");
		}

		PDSaveManager.SaveData();
	}
}
