/*
 * Runs a gift box screen. Opening the box awards a coin prize and counts the pocket display up to
 * the new balance. It can then offer a rewarded video that adds twice the prize again, tripling
 * it. Source decides the side effects: a free gift advances the free-gift count and next-gift
 * schedule, a mission gift collects the mission, and a video gift hides a banner track. The video
 * result arrives through the VideoAdCompleted event, and VideoLoadedHandler can show the doubling
 * button later if an ad loads after the prize appears.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TapjoyUnity;

public class GiftBoxUI : MonoBehaviour
{
	public enum GIFT_TYPE
	{
		FREE = 0,
		MISSION,
		VIDEO
	}

	/// <summary>
	/// Set by OpenBox and cleared in OnEnable; it stops a second opening from awarding again.
	/// </summary>
	public bool WasOpened;

	public GameObject openGiftButton;
	public GameObject doubleGiftButton;
	public Transform ContinueButton;
	public Text coinsText;
	/// <summary>
	/// Prize of the last opening; after a video doubling it holds the tripled amount shown.
	/// </summary>
	public int randomCoins;
	public GIFT_TYPE Source;
	public Text TextCoinsPocket;
	public Animator GiftBoxAnim;
	public Transform PrizeBg;
	public Transform CoinsPrize;
	public Transform PrizeCoinsShow;

	public Transform PopupAskPushNotification;
	public Button PopupAskPushNotificationControllerDefault;

	/// <summary>
	/// Resets to the unopened state on every show. The pocket text set here is where
	/// AnimateWonCoinsCounter starts counting.
	/// </summary>
	void OnEnable()
	{
		EventManager.StartListening("VideoAdCompleted", DuplicateVideoHandler);
        EventManager.StartListening("VideoLoaded", VideoLoadedHandler);

		TextCoinsPocket.text = PDSaveManager.Coins.ToString();

		ContinueButton.gameObject.SetActive(false);
		openGiftButton.SetActive(true);
		doubleGiftButton.SetActive(false);

		CoinsPrize.gameObject.SetActive(false);
		PrizeBg.gameObject.SetActive(false);

		GiftBoxAnim.SetTrigger("default");

		WasOpened = false;

		if(CoreServices.Instance.HasController())
		{
			openGiftButton.GetComponent<Button>().Select();
		}
	}

	void OnDisable()
	{
		EventManager.StopListening("VideoAdCompleted", DuplicateVideoHandler);
        EventManager.StopListening("VideoLoaded", VideoLoadedHandler);
	}

	/// <summary>
	/// With delayed set, plays the click sound and waits 0.2 s before opening.
	/// </summary>
	public void OpenBox(bool delayed = false)
	{
		if(!WasOpened)
		{
			WasOpened = true;

			if(delayed)
			{
				SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f);
				StartCoroutine(OpenBoxDelayed(0.2f));
			}
			else
			{
				StartCoroutine(OpenBoxDelayed(0));
			}
		}
	}

	/// <summary>
	/// Opens the box, awards and saves the prize, and notifies banners and analytics. After 0.1 s
	/// it shows the result controls.
	/// </summary>
	IEnumerator OpenBoxDelayed(float delay)
	{
		yield return new WaitForSeconds(delay);
		GiftBoxAnim.SetTrigger("open");
		PrizeCoinsShow.GetComponent<Animator>().SetTrigger("show");

		// The counter waits 1.6 s, by which time the coins below have been added, so it counts up
		// to the new balance.
		StartCoroutine(AnimateWonCoinsCounter(1.6f));

		// Prize by free gifts already awarded: 40-99 for the first (Range's int maximum is
		// exclusive), 40 for the second, 100 for the third, then 40-99 again.
		randomCoins = Random.Range(40,100);
		if(PDSaveManager.giftsAwarded == 0)
		{
			randomCoins = Random.Range(40,100);
		}
		else if(PDSaveManager.giftsAwarded == 1)
		{
			randomCoins = 40;
		}
		else if(PDSaveManager.giftsAwarded == 2)
		{
			randomCoins = 100;
		}
		coinsText.text = randomCoins.ToString() + " " + MyboxLocaleController.Instance.Translate("coins") + "!";
		CoinsPrize.gameObject.SetActive(true);

		PDSaveManager.Coins += randomCoins;
		PDSaveManager.prizedCoinsTotal += randomCoins;
		EventManager.TriggerEvent("PDCoinReceived", new PDGameCoinEvent{amount = randomCoins, source = "GIFT"});

		if (Source == GIFT_TYPE.FREE)
		{
			// Only free gifts advance giftsAwarded, so mission and video gifts don't move the
			// prize sequence above.
			PDSaveManager.giftsAwarded++;
			PDSaveManager.dateLastFreeGift = UnbiasedTime.Instance.Now();

			AskForPermissionPush();

			BannerSystem.Instance.HandleGiftReceived();
		}
		else if (Source == GIFT_TYPE.MISSION)
		{
			MissionManager.Instance.CollectMission();

			BannerSystem.Instance.HandleMissionReceived();
		}
		else if (Source == GIFT_TYPE.VIDEO)
		{
			BannerSystem.Instance.HideTrack1();
		}
		
		PDSaveManager.SaveData();

		if (BannerSystem.Instance.CurrentTrack3 == BannerSystem.TRACK_TYPE.WIN_A_PRIZE)
		{
			BannerSystem.Instance.ShowTrackWinAPrize();
		}

		SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_gift_reward, 1f);

		Tapjoy.TrackEvent("prize", "coins prize", Source.ToString(), null, "coins prized", randomCoins, "total coins prized", PDSaveManager.prizedCoinsTotal, null, 0L);

		yield return new WaitForSeconds(0.1f);
		PrizeBg.gameObject.SetActive(true);
		ContinueButton.gameObject.SetActive(true);
		openGiftButton.SetActive(false);

		// videoDoubled is set after a successful video and cleared only in Exit, so each prize can
		// be doubled once.
		if(AdsController.Instance.IsAdAvailable() && !videoDoubled)
		{
			doubleGiftButton.SetActive(true);
			Tapjoy.TrackEvent("x3 coins won", "x3 coins won shown", Source.ToString(), null, 1L);
		}
		else if(!AdsController.Instance.IsAdAvailable() && !videoDoubled)
		{
			Tapjoy.TrackEvent("x3 coins won", "x3 coins won NO VIDEO AVAILABLE", Source.ToString(), null, 1L);
		}

		if(CoreServices.Instance.HasController())
		{
			ContinueButton.GetComponent<Button>().Select();
		}
	}

	IEnumerator AnimateWonCoinsCounter(float delay)
	{
		yield return new WaitForSeconds(delay);

		int coinsInShow = 10;
		// Counts up in ten steps. For example, a gap of 73 gives chunks of 7 for nine steps (63),
		// and the last step sets the exact balance.
		int chunkToAdd = Mathf.FloorToInt((PDSaveManager.Coins - int.Parse(TextCoinsPocket.text))/coinsInShow);
		for(int i = 0; i < coinsInShow; i++)
		{
			SoundController.Instance.PlayEffect(SoundController.Instance.snd_coin, 1f);
			if(i == coinsInShow - 1)
			{
				TextCoinsPocket.text = PDSaveManager.Coins.ToString();
			}
			else
			{
				TextCoinsPocket.text = (int.Parse(TextCoinsPocket.text) + chunkToAdd).ToString();
			}
			yield return new WaitForSeconds(Random.Range(0.05f, 0.1f));
		}
	}

	public void DuplicateGift()
	{
		SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f);
		// Invoked by method name after 0.2 s so the click sound plays first.
		Invoke("DuplicateGiftDelayed", 0.2f);
	}

	public void Exit()
	{
		SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f);
		Invoke("ExitDelayed", 0.2f);
		videoDoubled = false;
	}

	private void ExitDelayed()
	{
		PixelDodgeManager.Instance.HideFreeGift();
	}

	public void DuplicateGiftDelayed()
	{
		AdsController.Instance.ShowRewardedVideo(AdsController.REWARDED_VIDEO_IDS.DUPLICATE_EARN_COINS);
		Tapjoy.TrackEvent("x3 coins won", "x3 coins won clicked", Source.ToString(), null, 1L);
	}

	bool videoDoubled;
	/// <summary>
	/// Adds twice the prize, making the total three times it. For example, a 50 prize adds 100 and
	/// the text shows 150, while analytics gets the original 50.
	/// </summary>
	private void DuplicateGiftCompleted()
	{
		videoDoubled = true;
		doubleGiftButton.SetActive(false);

		PDSaveManager.Coins += randomCoins * 2;
		PDSaveManager.prizedCoinsTotal += randomCoins * 2;

		EventManager.TriggerEvent("PDCoinReceived", new PDGameCoinEvent{amount = randomCoins * 2, source = "GIFT"});

		PDSaveManager.SaveData();

		PrizeCoinsShow.GetComponent<Animator>().SetTrigger("show");
		StartCoroutine(AnimateWonCoinsCounter(1.6f));

		int smallRand = randomCoins;
		randomCoins *= 3;

		coinsText.text = randomCoins.ToString() + " " + MyboxLocaleController.Instance.Translate("coins") + "!";

		if (BannerSystem.Instance.CurrentTrack3 == BannerSystem.TRACK_TYPE.WIN_A_PRIZE)
		{
			BannerSystem.Instance.ShowTrackWinAPrize();
		}

		SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_gift_reward, 1f);

		Tapjoy.TrackEvent("prize", "coins prize", Source.ToString() + " x3 VIDEO", null, smallRand);
	}

	public void DuplicateVideoHandler(GameEventArg evt)
	{
		PDVideoAdEvent e = evt as PDVideoAdEvent;
		// Only a successful video with the duplicate-coins id pays out; other or failed videos are
		// ignored.
		if(e.eventCall == AdsController.REWARDED_VIDEO_IDS.DUPLICATE_EARN_COINS.ToString() && e.success)
		{
			DuplicateGiftCompleted();
		}
	}

    public void VideoLoadedHandler(GameEventArg evt)
    {
        // Shows the doubling button late if an ad loads while the result is up (Continue visible),
        // with no doubling done or already offered.
        if(ContinueButton.gameObject.activeSelf && AdsController.Instance.IsAdAvailable() && !videoDoubled && !doubleGiftButton.activeSelf)
		{
			doubleGiftButton.SetActive(true);
			Tapjoy.TrackEvent("x3 coins won", "x3 coins won shown", Source.ToString(), null, 1L);
		}
    }

	private void AskForPermissionPush()
	{
		// giftsAwarded is already incremented here, so the next-gift notification starts from the
		// second free gift.
		if(PDSaveManager.giftsAwarded > 1)
		{
			PixelDodgeManager.Instance.NotifyNextGift(PixelDodgeManager.Instance.GetNextGiftTime());
		}
	}

	private IEnumerator ShowPushNotificationPopup()
	{
		// Marks the question as asked before showing the popup; with a controller, the default
		// button is selected after 0.1 s.
		PlayerPrefs.SetInt("RegisterForPushAlreadyAsked", 1);
		PopupAskPushNotification.GetComponent<Animator>().SetTrigger("show");
		if(CoreServices.Instance.HasController())
		{
			yield return new WaitForSeconds(0.1f);
			PopupAskPushNotificationControllerDefault.Select();
		}

		Tapjoy.TrackEvent("push notifications", "push notifications popup shown", 1L);
	}

	/// <summary>
	/// Records consent, returns controller focus to the open button and schedules the next-gift
	/// notification.
	/// </summary>
	public void AskPermissionPushYes()
	{
		PlayerPrefs.SetInt("WANTS_PUSH_NOTIFICATIONS", 1);
		PlayerPrefs.Save();
		PopupAskPushNotification.GetComponent<Animator>().SetTrigger("hide");
		if(CoreServices.Instance.HasController())
		{
			openGiftButton.GetComponent<Button>().Select();
		}

		PixelDodgeManager.Instance.NotifyNextGift(PixelDodgeManager.Instance.GetNextGiftTime());

		Tapjoy.TrackEvent("push notifications", "push notifications popup responded", "YES", null, 1L);
	}

	/// <summary>
	/// Records refusal and returns focus; no notification is scheduled.
	/// </summary>
	public void AskPermissionPushNoThanks()
	{
		PopupAskPushNotification.GetComponent<Animator>().SetTrigger("hide");
		PlayerPrefs.SetInt("WANTS_PUSH_NOTIFICATIONS", 0);
		PlayerPrefs.Save();
		if(CoreServices.Instance.HasController())
		{
			openGiftButton.GetComponent<Button>().Select();
		}

		Tapjoy.TrackEvent("push notifications", "push notifications popup responded", "NO", null, 1L);
	}
}
