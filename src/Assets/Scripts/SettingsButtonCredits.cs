/*
 * Switches the settings screen between its buttons panel and the credits panel. Each press plays
 * the click sound and swaps the panels 0.2 seconds later through Invoke. It then selects that
 * panel's default gamepad button so controller navigation lands there.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class SettingsButtonCredits : MonoBehaviour {

	public Transform ButtonsContainer;
	public Transform CreditsContainer;
	public UnityEngine.UI.Text user_id_text;

	public void ShowCredits()
	{
		SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.2f);
		Invoke("ShowCreditsDelayed", 0.2f);
		user_id_text.text = "UID: "+PlayServices.Instance.GetUserId();
	}

	void ShowCreditsDelayed()
	{
		ButtonsContainer.gameObject.SetActive(false);
		CreditsContainer.gameObject.SetActive(true);
		PixelDodgeManager.Instance.DefaultGamepadSelectionSettingsCredits.Select();
	}

	public void HideCredits()
	{
		SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.2f);
		Invoke("HideCreditsDelayed", 0.2f);
	}

	void HideCreditsDelayed()
	{
		CreditsContainer.gameObject.SetActive(false);
		ButtonsContainer.gameObject.SetActive(true);
		PixelDodgeManager.Instance.DefaultGamepadSelectionSettings.Select();
	}
}
