/*
 * Toggles menu music from settings. PDSaveManager.mute of 1 means off, so the disabled image shows
 * and the label gets "off". A press flips the flag, starts or stops menu music to match, and
 * saves.
 */
using UnityEngine;

public class SettingsButtonMusic : MonoBehaviour {

	private Animator anim;
	private UnityEngine.UI.Text textButton;
	public Transform DisabledImg;
	private bool wasStarted = false;

	void OnEnable()
	{
		// Skipped before Start, since textButton is only looked up there and is null until then.
		if(wasStarted)
		{
			if(PDSaveManager.mute == 1)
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
		textButton = transform.GetComponentsInChildren<UnityEngine.UI.Text>()[0];

		if(PDSaveManager.mute == 1)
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
		if(PDSaveManager.mute == 1)
		{
			PDSaveManager.mute = 0;
			DisabledImg.gameObject.SetActive(false);
			textButton.transform.GetComponent<TranslateText>().SetAddedText("on");
			SoundController.Instance.PlayMenuMusic();
		}
		else
		{
			PDSaveManager.mute = 1;
			DisabledImg.gameObject.SetActive(true);
			textButton.transform.GetComponent<TranslateText>().SetAddedText("off");
			SoundController.Instance.StopMenuMusic();
		}
		PDSaveManager.SaveData();
	}
}
