/*
 * Runs the Facebook connect/logout button in settings. While enabled, it listens for login and
 * init completion through EventManager and redraws the label and reward badge each time. A press
 * plays a click and toggles the login state 0.2 seconds later. The first successful login pays a
 * one-time coin reward, remembered in PlayerPrefs.
 */
using UnityEngine;
using Facebook.Unity;
using UnityEngine.Analytics;

public class SettingsButtonFacebook : MonoBehaviour {

	public UnityEngine.UI.Text textButton;
	public Transform DisabledImg;
	public Transform ConnectPriceInButton;
	public UnityEngine.UI.Text ConnectPriceInButtonAmount;

	void OnEnable()
	{
		EventManager.StartListening("FacebookLoginComplete", OnLoginComplete);
		EventManager.StartListening("FacebookInitComplete", OnInitComplete);
		UpdateButtonStatus();
	}

	void Start ()
	{
	}

	void ToggleDelayed()
	{
		// Does nothing until the controller reports initialized. Logout redraws the label here,
		// while login waits for the FacebookLoginComplete event.
		if(FacebookController.Instance.IsInitialized())
		{
			if(FacebookController.Instance.IsLoggedIn())
			{
				FacebookController.Instance.CallLogout ();
				DisabledImg.gameObject.SetActive(false);
				textButton.GetComponent<TranslateText>().DefaultText = "connect";
				textButton.text = MyboxLocaleController.Instance.Translate("connect");
				TapjoyUnity.Tapjoy.TrackEvent("settings", "click facebook logout", 1);
			}
			else
			{
				FacebookController.Instance.CallLogin();
				TapjoyUnity.Tapjoy.TrackEvent("settings", "click facebook login", 1);
			}
		}
	}

	public void Toggle()
	{
		SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f);
		Invoke("ToggleDelayed", 0.2f);
	}

	void OnDisable()
	{
		EventManager.StopListening("FacebookLoginComplete", OnLoginComplete);
		EventManager.StopListening("FacebookInitComplete", OnInitComplete);
	}

	void OnLoginComplete(GameEventArg evt)
	{
		UpdateButtonStatus();

		// The key is saved at once, before coins are added, so the reward is paid only once,
		// including after a restart.
		if(FacebookController.Instance.IsLoggedIn() && !PlayerPrefs.HasKey("FACEBOOK_CONNECT_PRICE_GIVEN"))
		{
			PlayerPrefs.SetInt("FACEBOOK_CONNECT_PRICE_GIVEN", 1);
			PlayerPrefs.Save();
			PDSaveManager.Coins += FacebookBannerTrack.CONNECT_COIN_PRICE;
			EventManager.TriggerEvent("PDCoinReceived", new PDGameCoinEvent() { 
				amount = FacebookBannerTrack.CONNECT_COIN_PRICE, 
				source = "FACEBOOK_LOGIN"
			});
			SoundController.Instance.PlayEffect(SoundController.Instance.snd_coin, 1f);
			ConnectPriceInButton.gameObject.SetActive(false);
		}
	}

	void OnInitComplete(GameEventArg evt)
	{
		UpdateButtonStatus();
	}

	/// <summary>
	/// Logged in shows "logout" with the disabled image. Logged out shows "connect" and, until the
	/// reward has been paid, the reward badge reading "+" followed by CONNECT_COIN_PRICE. Both the
	/// TranslateText key and the shown text are set.
	/// </summary>
	void UpdateButtonStatus()
	{
		if(FacebookController.Instance.IsLoggedIn())
		{
			DisabledImg.gameObject.SetActive(true);
			ConnectPriceInButton.gameObject.SetActive(false);
			textButton.GetComponent<TranslateText>().DefaultText = "logout";
			textButton.text = MyboxLocaleController.Instance.Translate("logout");
		}
		else
		{
			DisabledImg.gameObject.SetActive(false);
			textButton.GetComponent<TranslateText>().DefaultText = "connect";
			textButton.text = MyboxLocaleController.Instance.Translate("connect");
			
			if(PlayerPrefs.HasKey("FACEBOOK_CONNECT_PRICE_GIVEN"))
			{
				ConnectPriceInButton.gameObject.SetActive(false);
			}
			else
			{
				ConnectPriceInButtonAmount.text = "+" + FacebookBannerTrack.CONNECT_COIN_PRICE;
				ConnectPriceInButton.gameObject.SetActive(true);
			}
		}
	}
}
