/*
 * Shows a share popup holding a screenshot and the reason it appeared. Share sends GOOD_SCORE
 * popups to the gameplay screenshot share and all other types to ShareImage, then closes after one
 * second. Showing and sharing are each tracked as Tapjoy events. Close fires the "hide" animator
 * trigger and raises "PopupClosed".
 */
using UnityEngine;
using UnityEngine.UI;
using TapjoyUnity;

public class PopupShare : MonoBehaviour {

	public enum POPUP_SHARE_TYPE {
		FULL_UPGRADE,
		CHARACTER_PURCHASE,
		GOOD_SCORE
	}

	public static PopupShare Instance;
	public Image Screenshot;
	public GameObject ControllerFirstSelected;

	public POPUP_SHARE_TYPE Type;

	void Awake()
	{
		// Unlike the managers, each new popup replaces the previous Instance.
		Instance = this;
	}

	public void Share()
	{
		SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, 0.2f, 1f);

		if (Type == POPUP_SHARE_TYPE.GOOD_SCORE) {
			ShareService.Instance.ShareGameplayScreenshot ();
		}
		else {
			ShareImage.Instance.Share ();
		}

		// The one-second delay lets the share start before the hide animation plays.
		Invoke ("Close", 1f);
		Tapjoy.TrackEvent("share", "share popup clicked " + Type.ToString(), 1);
	}

	public void Close()
	{
		this.GetComponent<Animator> ().SetTrigger ("hide");
		EventManager.TriggerEvent ("PopupClosed", new GameEventArg ());
	}

	public void Show(Sprite screenShot, POPUP_SHARE_TYPE type)
	{
		Type = type;
		Screenshot.sprite = screenShot;
		this.GetComponent<Animator> ().SetTrigger ("show");
		// Gives controller navigation a starting button in the popup.
		ControllerFirstSelected.GetComponent<Button>().Select();

		Tapjoy.TrackEvent("share", "share popup shown " + type.ToString(), 1);
	}
}
