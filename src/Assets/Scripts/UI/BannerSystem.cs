/*
 * Picks and shows up to three stacked banner tracks (top, middle, bottom) and sends their button
 * clicks on to game managers. ShowBanners clears the three CurrentTrack fields and hides every
 * banner. It then rolls random numbers for each track and checks them against save data, ad
 * availability and mission state. For each pick it calls a ShowTrack method, which turns on that
 * banner and reports a Tapjoy "banner_shown" event. Last, it moves the whole panel up when the top
 * track, or both the top and middle tracks, stayed empty.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

using TapjoyUnity;

public class BannerSystem : MonoBehaviour {

	/// <summary>
	/// Only the first Awake sets this; later instances leave it unchanged.
	/// </summary>
	public static BannerSystem Instance;

	public enum TRACK_TYPE
	{
		NONE,
		CONTINUE,
		EARN_COINS,
		RATEUS,
		FREE_GIFT,
		MISSION,
		WIN_A_PRIZE,
		FACEBOOK,
		UPGRADE
	}

	/// <summary>
	/// Y position used when only the top track is empty; when the middle track is also empty the
	/// panel moves to 236 instead.
	/// </summary>
	private const float MovePositionY = 118;

	public bool giftQuestAwarded = false;

	/// <summary>
	/// Set by a successful earn-coins video; after that ShowBanners no longer picks EARN_COINS, and
	/// nothing in this class clears it.
	/// </summary>
	public bool EarnCoinsUsed = false;

	#region TRACK 1
	public GameObject BannerTopRateUs;
	public GameObject BannerTopEarnCoins;
	public Text EarnCoinsText;
	public GameObject EarnCoinsButton;
	public GameObject BannerTopContinue;
	#endregion
	#region TRACK 2
	public GameObject BannerMiddleGift;
	public GameObject BannerMiddleGiftTime;
	public Text GiftTimeText;
	public GameObject BannerMiddleMission;
	public Text MissionText;
	public GameObject MissionButtonEnabled;
	public GameObject MissionButtonDisabled;
	public GameObject MissionCrossLine;
	#endregion
	#region TRACK 3
	public GameObject BannerBottomWinAPrice;
	public Text WinAPrizeText;
	public GameObject BannerBottomUpgrade;
	public FacebookBannerTrack BannerBottomFacebook;
	#endregion

	/// <summary>
	/// Records which banner each track shows, with NONE meaning the track stayed hidden; OnEnable
	/// and the final repositioning in ShowBanners read these.
	/// </summary>
	public TRACK_TYPE CurrentTrack1 = TRACK_TYPE.NONE;
	public TRACK_TYPE CurrentTrack2 = TRACK_TYPE.NONE;
	public TRACK_TYPE CurrentTrack3 = TRACK_TYPE.NONE;

	/// <summary>
	/// Guards GoToStore and ShowVideoEarnCoins against repeated taps; RemoveButtonLock clears it
	/// 0.3 s later.
	/// </summary>
	private bool ButtonLock = false;

	/// <summary>
	/// Serves both as the coin threshold for showing win-a-prize and as the one-time bonus paid by
	/// GiveFirstWinAPricePrice.
	/// </summary>
	public const int FIRST_WINAPRIZE_PRICE = 100;
	public Transform WinAPrizeFirstPriceInButton;
	public Text WinAPrizeFirstPriceInButtonAmount;

	void OnEnable()
	{
		EventManager.StartListening("VideoAdCompleted", HandleVideoAdCompleted);
		// A CONTINUE or EARN_COINS top banner chosen earlier needs a video, so it is hidden if no
		// ad is available when the panel comes back.
		if(CurrentTrack1 == TRACK_TYPE.CONTINUE ||
			CurrentTrack1 == TRACK_TYPE.EARN_COINS)
		{
			if(!AdsController.Instance.IsAdAvailable()){
				HideTrack1();
			}
		}
	}

	void OnDisable()
	{
		EventManager.StopListening("VideoAdCompleted", HandleVideoAdCompleted);
	}

	void Awake(){
		if (Instance == null) {
			Instance = this;
		}
	}
	
	private void HandleVideoAdCompleted(GameEventArg evt){
		PDVideoAdEvent video_evt = evt as PDVideoAdEvent;
		// Only a successful EARN_COINS video counts; other rewarded videos and failed ones are
		// ignored here.
		if (video_evt.eventCall == AdsController.REWARDED_VIDEO_IDS.EARN_COINS.ToString() && video_evt.success) {
			EarnCoinsUsed = true;
			PixelDodgeManager.Instance.ShowVideoGift();
		}
	}

	private void RemoveButtonLock(){
		ButtonLock = false;
	}

	public void HideTrack1(){
		BannerTopContinue.SetActive(false);
		BannerTopEarnCoins.SetActive(false);
		BannerTopRateUs.SetActive(false);
	}

	public void ShowTrackRateUs(){
		BannerTopRateUs.SetActive(true);
		Tapjoy.TrackEvent("banner_system", "banner_shown", TRACK_TYPE.RATEUS.ToString());
	}

	public void ShowTrackContinue(){
		EventTracker.ContinuesPresented++;
		EventTracker.Save();
		BannerTopContinue.SetActive(true);
		Tapjoy.TrackEvent("banner_system", "banner_shown", TRACK_TYPE.CONTINUE.ToString());
	}

	public void ShowTrackEarnCoins(){
		EarnCoinsButton.SetActive(true);
		EarnCoinsText.text = MyboxLocaleController.Instance.Translate("earn coins");
		// Resets the label to a fixed 990-wide layout each time before the banner is shown.
		EarnCoinsText.rectTransform.position = new Vector3(-119, EarnCoinsText.rectTransform.position.y, EarnCoinsText.rectTransform.position.z);
		EarnCoinsText.rectTransform.sizeDelta = new Vector2(990, EarnCoinsText.rectTransform.rect.height);
		EarnCoinsText.transform.GetComponent<TextFieldSettings>().MaxWidth = 990;
		BannerTopEarnCoins.SetActive(true);
		Tapjoy.TrackEvent("banner_system", "banner_shown", TRACK_TYPE.EARN_COINS.ToString());
	}

	public void ShowTrackUpgradeStore()
	{
		// Resets the bottom Facebook banner's position and sets its background to 1500x200;
		// ShowTrackWinAPrize does the same.
		BannerBottomFacebook.transform.position = Vector3.zero;
		var tracker_background = BannerBottomFacebook.transform.GetComponent<TrackAnimator>().background.GetComponent<RectTransform>();
		tracker_background.sizeDelta = new Vector2(1500, 200);
		BannerBottomUpgrade.SetActive(true);
		Tapjoy.TrackEvent("banner_system", "banner_shown", TRACK_TYPE.UPGRADE.ToString());
	}

	public void HideTrack2(){
		BannerMiddleMission.SetActive(false);
		BannerMiddleGift.SetActive(false);
		BannerMiddleGiftTime.SetActive(false);
	}

	public void ShowTrackFreeGifts(){
		BannerMiddleGift.SetActive(true);
		Tapjoy.TrackEvent("banner_system", "banner_shown", TRACK_TYPE.FREE_GIFT.ToString());
	}

	public void ShowTrackFreeGiftRemaining(){
		
		// Remaining time is the gift interval minus the time since the last gift. Example: a
		// 180-minute interval with 1h20m elapsed leaves 1h40m, shown as "1h 40m". With 45 minutes
		// left the hour is 0, so it shows "45 min". Abs turns an overdue (negative) span into its
		// size, and only Hours and Minutes are read, so whole days are dropped.
		TimeSpan time_label = TimeSpan.FromMinutes(PixelDodgeManager.Instance.GetNextGiftTime()) - (UnbiasedTime.Instance.Now() - PDSaveManager.dateLastFreeGift);
		int gift_time_remaning_hour = Mathf.Abs(time_label.Hours);
		int gift_time_remaning_minutes = Mathf.Abs(time_label.Minutes);

		string label = gift_time_remaning_hour + "h " + gift_time_remaning_minutes + "m";
		if (gift_time_remaning_hour == 0) {
			label = gift_time_remaning_minutes + " min";
		}

		GiftTimeText.text = MyboxLocaleController.Instance.Translate("free gift in") + " " + label;
		GiftTimeText.transform.GetComponent<TextFieldSettings>().AdjustText();

		BannerMiddleGiftTime.SetActive(true);
		Tapjoy.TrackEvent("banner_system", "banner_shown", TRACK_TYPE.FREE_GIFT.ToString() + " TIME");
	}

	public void HideTrack3(){
		BannerBottomWinAPrice.SetActive(false);
		BannerBottomFacebook.gameObject.SetActive(false);
		BannerBottomUpgrade.gameObject.SetActive(false);
	}
	public void ShowTrackWinAPrize(){

		// The "+100" badge on the button shows only until the first-prize bonus has been paid.
		if(PlayerPrefs.HasKey("WINAPRIZE_FIRST_PRICE_GIVEN"))
		{
			WinAPrizeFirstPriceInButton.gameObject.SetActive(false);
		}
		else
		{
			WinAPrizeFirstPriceInButton.gameObject.SetActive(true);
		}

		BannerBottomFacebook.transform.position = Vector3.zero;
		var tracker_background = BannerBottomFacebook.transform.GetComponent<TrackAnimator>().background.GetComponent<RectTransform>();
		tracker_background.sizeDelta = new Vector2(1500, 200);
		BannerBottomWinAPrice.SetActive(true);
		WinAPrizeText.text = MyboxLocaleController.Instance.Translate("win a prize");
		WinAPrizeText.gameObject.SetActive(true);
		Tapjoy.TrackEvent("banner_system", "banner_shown", TRACK_TYPE.WIN_A_PRIZE.ToString());
	}


	public void ShowBanners()
	{
		// Cleared before rolling so that picks from an earlier call are not carried over.
		CurrentTrack1 = TRACK_TYPE.NONE;
		CurrentTrack2 = TRACK_TYPE.NONE;
		CurrentTrack3 = TRACK_TYPE.NONE;
		
		HideBanners();

		// Range(0,100) returns 0..99, so >= 20 gives an 80% chance; the top track is skipped
		// entirely while no gift has been awarded.
		bool track_1_roll = UnityEngine.Random.Range(0,100) >= 20;
		if(PDSaveManager.giftsAwarded == 0)
		{
			track_1_roll = false;
		}
		if(track_1_roll)
		{
			// Continue is offered first when the run timer reaches 70% of the top time, e.g. a top
			// time of 100 needs a timer of at least 70.
			float topTime = MapController.Instance.GetTopTime(MapController.MAP_NAME.UNDEFINED, false) * 0.7f;
			if(EndlessDodge.Instance.timer >= topTime && AdsController.Instance.IsAdAvailable() && EndlessDodge.Instance.canContinue)
			{
				CurrentTrack1 = TRACK_TYPE.CONTINUE;
				ShowTrackContinue();
			}
			else if(AdsController.Instance.IsAdAvailable())
			{
				// 50% continue when allowed; otherwise a separate roll gives 25% to rate-us, which
				// falls back to earn-coins when the player can't rate, and 75% to earn-coins. The
				// track stays NONE if earn-coins was already used.
				int rnd = UnityEngine.Random.Range(0, 100);

				if(rnd < 50 && EndlessDodge.Instance.canContinue)
				{
					ShowTrackContinue();
					CurrentTrack1 = TRACK_TYPE.CONTINUE;
				}
				else if(UnityEngine.Random.Range(0, 100) < 25)
				{
					if(!PDSaveManager.isMap3Locked && !PDSaveManager.isRated)
					{
						ShowTrackRateUs();
						CurrentTrack1 = TRACK_TYPE.RATEUS;
					}
					else if(!EarnCoinsUsed)
					{
						ShowTrackEarnCoins();
						CurrentTrack1 = TRACK_TYPE.EARN_COINS;
					}
				}
				else if(!EarnCoinsUsed)
				{
					ShowTrackEarnCoins();
					CurrentTrack1 = TRACK_TYPE.EARN_COINS;
				}
			}
			else // no ad available
			{
				// Without an ad, rate-us is the only possible top banner.
				if(!PDSaveManager.isMap3Locked && !PDSaveManager.isRated)
				{
					ShowTrackRateUs();
					CurrentTrack1 = TRACK_TYPE.RATEUS;
				}
			}
		}

		bool track_2_roll = UnityEngine.Random.Range(0,100) >= 20;


		int track2 = UnityEngine.Random.Range(0, 100);

		// An available gift, or none awarded yet, shows the free-gift banner regardless of the
		// roll. Otherwise an 80% roll gives 70% to the mission (or the gift countdown if no
		// mission is available) and 30% to the countdown.
		bool bIsGiftAwarded = PixelDodgeManager.Instance.isGiftAvailable() || (PDSaveManager.giftsAwarded == 0);
		if (bIsGiftAwarded)
		{
			ShowTrackFreeGifts();
			CurrentTrack2 = TRACK_TYPE.FREE_GIFT;
		}
		else if(track_2_roll)
		{
			if(track2 < 70)
			{
				if(MissionManager.Instance.IsMissionAvailableToShow())
				{
					ShowMissionTrack();
					CurrentTrack2 = TRACK_TYPE.MISSION;
				}
				else
				{
					ShowTrackFreeGiftRemaining();
					CurrentTrack2 = TRACK_TYPE.FREE_GIFT;
				}
			}
			else{
				ShowTrackFreeGiftRemaining();
				CurrentTrack2 = TRACK_TYPE.FREE_GIFT;
			}
		}

		// WIN A PRIZE
		// NO FIRST CHARACTER -> SHOW WIN A PRIZE
		if (PDSaveManager.winAPrizeTimesUsedTotal == 0) 
		{
			// Before the first use: once the bonus is paid, 100 coins are needed. Before that the
			// banner shows with the "+100" badge and no coin check, since clicking it grants the
			// coins.
			if(PlayerPrefs.HasKey("WINAPRIZE_FIRST_PRICE_GIVEN"))
			{
				if(PDSaveManager.Coins >= FIRST_WINAPRIZE_PRICE && !CharacterControl.Instance.HasAllCharacters())
				{
					ShowTrackWinAPrize();
					CurrentTrack3 = TRACK_TYPE.WIN_A_PRIZE;
				}
			}
			else
			{
				WinAPrizeFirstPriceInButtonAmount.text = "+" + FIRST_WINAPRIZE_PRICE;
				if(!CharacterControl.Instance.HasAllCharacters())
				{
					ShowTrackWinAPrize();
					CurrentTrack3 = TRACK_TYPE.WIN_A_PRIZE;
				}
			}
		}
		// YES FIRST CHARACTER -> SHOW RANDOM
		// Win a prize - Facebook Invite - or random manage bars (from the 3 types of bars)
		else{
			// An 80% roll. With coins and a buyable powerup: rnd 0..50 gives upgrade, 51..80
			// win-a-prize, 81..99 Facebook. With coins only: 0..50 win-a-prize, the rest Facebook.
			// With a powerup only: 0..80 upgrade, the rest Facebook. Otherwise Facebook. Each
			// choice can still yield NONE when its own check fails.
			bool track_3_roll = UnityEngine.Random.Range(0,100) >= 20;

			if(track_3_roll)
			{
				// Coins available for WIN A prize
				if(PDSaveManager.Coins >= FIRST_WINAPRIZE_PRICE && PowerupsController.Instance.CanPurchaseAnyPowerupForCurrentCharacter())
				{
					int rnd = UnityEngine.Random.Range(0,100);
					if(rnd <= 50)
					{
                        CurrentTrack3 = TRACK_TYPE.UPGRADE;						
						ShowTrackUpgradeStore();
					}
					else if(rnd <= 80)
					{
						if(!CharacterControl.Instance.HasAllCharacters())
						{
							ShowTrackWinAPrize();
							CurrentTrack3 = TRACK_TYPE.WIN_A_PRIZE;
						}
					}
					else if (BannerBottomFacebook.CanShow())
					{
						ShowTrackFacebook();
						CurrentTrack3 = TRACK_TYPE.FACEBOOK;
					}
				}
				else if(PDSaveManager.Coins >= FIRST_WINAPRIZE_PRICE)
				{
					int rnd = UnityEngine.Random.Range(0,100);

					if(rnd <= 50)
					{
						if(!CharacterControl.Instance.HasAllCharacters())
						{
							ShowTrackWinAPrize();
							CurrentTrack3 = TRACK_TYPE.WIN_A_PRIZE;
						}
					}
					else if (BannerBottomFacebook.CanShow())
					{
						ShowTrackFacebook();
						CurrentTrack3 = TRACK_TYPE.FACEBOOK;
					}
				}
				else if(PowerupsController.Instance.CanPurchaseAnyPowerupForCurrentCharacter())
				{
					int rnd = UnityEngine.Random.Range(0,100);

					if(rnd <= 80)
					{
                        CurrentTrack3 = TRACK_TYPE.UPGRADE;
                        ShowTrackUpgradeStore();
					}
					else if (BannerBottomFacebook.CanShow())
					{
						ShowTrackFacebook();
						CurrentTrack3 = TRACK_TYPE.FACEBOOK;
					}
				}
				else if (BannerBottomFacebook.CanShow())
				{
					ShowTrackFacebook();
					CurrentTrack3 = TRACK_TYPE.FACEBOOK;
				}
			}
		}

		// Only the top and middle tracks decide the position: both empty moves to y 236, top empty
		// to 118, otherwise to the origin.
		if(CurrentTrack1 == TRACK_TYPE.NONE)
		{
			if(CurrentTrack2 == TRACK_TYPE.NONE)
			{
				transform.position = new Vector3(0, 236, 0);
			}
			else
			{
				transform.position = new Vector3(0, MovePositionY, 0);
			}
		}
		else
		{
			transform.position = Vector3.zero;
		}


	}
	
	/// <summary>
	/// Pays the 100-coin bonus once; the PlayerPrefs key is saved before the coins are added so
	/// repeat clicks pay nothing. It then raises PDCoinReceived, plays the coin sound and hides the
	/// badge.
	/// </summary>
	private void GiveFirstWinAPricePrice(){
		if (!PlayerPrefs.HasKey("WINAPRIZE_FIRST_PRICE_GIVEN")) {
			PlayerPrefs.SetInt("WINAPRIZE_FIRST_PRICE_GIVEN", 1);
			PlayerPrefs.Save();
			PDSaveManager.Coins += FIRST_WINAPRIZE_PRICE;

			EventManager.TriggerEvent("PDCoinReceived", new PDGameCoinEvent() { 
				amount = FIRST_WINAPRIZE_PRICE, 
				source = "WINAPRIZE_FIRST" 
			});
			SoundController.Instance.PlayEffect(SoundController.Instance.snd_coin);
			WinAPrizeFirstPriceInButton.gameObject.SetActive(false);
		}
	}
	
	void ShowTrackFacebook()
	{
		BannerBottomFacebook.gameObject.SetActive(true);
		// The event label adds " FRIENDS" or " CONNECT" depending on the Facebook login state.
		Tapjoy.TrackEvent("banner_system", "banner_shown", TRACK_TYPE.FACEBOOK.ToString() + (FacebookController.Instance.IsLoggedIn() ? " FRIENDS" : " CONNECT"));
	}

	public void HandleGiftReceived()
    {
		// After a gift is claimed, the middle track switches to the next-gift countdown.
		HideTrack2();
		ShowTrackFreeGiftRemaining();
        CurrentTrack2 = TRACK_TYPE.FREE_GIFT;
    }

	public void HandleMissionReceived()
    {
		// After a mission is collected, the middle track shows the next mission, or the gift
		// countdown when none can be shown.
		HideTrack2();
		// If mission not available
		// Show Gift interval
		if(MissionManager.Instance.IsMissionAvailableToShow())
		{
			ShowMissionTrack();
			CurrentTrack2 = TRACK_TYPE.MISSION;
		}
		else
		{
			ShowTrackFreeGiftRemaining();
        	CurrentTrack2 = TRACK_TYPE.FREE_GIFT;
		}
	}

	public void ShowMissionTrack()
	{
		// A won mission shows its text with the collect button enabled and the cross line on;
		// otherwise the current mission's progress shows with the disabled button.
		if(MissionManager.Instance.IsMissionToCollect())
		{
			MissionText.text = MissionManager.Instance.WonMission.GetStatusText();
			MissionText.GetComponent<TextFieldSettings>().AdjustText();
			MissionButtonEnabled.SetActive(true);
			MissionButtonDisabled.SetActive(false);
			MissionCrossLine.SetActive(true);
		}
		else
		{
			MissionText.text = MissionManager.Instance.CurrentMission.GetStatusText();
			MissionText.GetComponent<TextFieldSettings>().AdjustText();
			MissionButtonEnabled.SetActive(false);
			MissionCrossLine.SetActive(false);
			MissionButtonDisabled.SetActive(true);
		}

		BannerMiddleMission.SetActive(true);
		Tapjoy.TrackEvent("banner_system", "banner_shown", TRACK_TYPE.MISSION.ToString());
	}

	public void HideBanners()
	{
		HideTrack1();
		HideTrack2();
		HideTrack3();
	}

	public void ResetBanners()
	{
		giftQuestAwarded = false;
	}

	public void GoToStore()
	{
		if(!ButtonLock){

			ButtonLock = true;
			
			// The click sound plays at once and the action runs 0.2 s later; the 0.3 s lock drops
			// any second tap in that window.
			Invoke("RemoveButtonLock", 0.3f);

			SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.2f);
			Invoke("GoToStoreDelayed", 0.2f);

			Tapjoy.TrackEvent("banner_system", "banner_clicked", TRACK_TYPE.UPGRADE.ToString());
		}
	}

	public void GoToStoreDelayed(){

		// The flag is set before the restart so the main menu opens the store when it starts.
		CoreServices.Instance.OpenStoreOnStartMainMenu = true;
		EndlessDodge.Instance.RestartGame();
	
	}

	public void ShowVideoEarnCoins()
	{
		if(!ButtonLock){

			ButtonLock = true;
			
			Invoke("RemoveButtonLock", 0.3f);

			SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.2f);
			Invoke("ShowVideoEarnCoinsDelayed", 0.2f);
		}
	}

	public void ShowVideoEarnCoinsDelayed(){
		AdsController.Instance.ShowRewardedVideo(AdsController.REWARDED_VIDEO_IDS.EARN_COINS);
		Tapjoy.TrackEvent("banner_system", "banner_clicked", TRACK_TYPE.EARN_COINS.ToString());
	}

	public void BannerRateUsClick()
	{
		PixelDodgeManager.Instance.RateUs();
		Tapjoy.TrackEvent("banner_system", "banner_clicked", TRACK_TYPE.RATEUS.ToString());
	}

	public void BannerContinueClick()
	{
		EndlessDodge.Instance.ShowContinueVideo();
		Tapjoy.TrackEvent("banner_system", "banner_clicked", TRACK_TYPE.CONTINUE.ToString());
	}

	public void BannerFreeGiftClick()
	{
		PixelDodgeManager.Instance.ShowFreeGift();
		Tapjoy.TrackEvent("banner_system", "banner_clicked", TRACK_TYPE.FREE_GIFT.ToString());
	}

	public void BannerMissionGiftClick()
	{
		PixelDodgeManager.Instance.ShowMissionGift();
		Tapjoy.TrackEvent("banner_system", "banner_clicked", TRACK_TYPE.MISSION.ToString());
	}

	public void BannerWinACharacterClick()
	{
		// The bonus is paid before the prize screen opens, so a first-time player already has the
		// coins.
		GiveFirstWinAPricePrice();
		PixelDodgeManager.Instance.ShowWinPrize();
		Tapjoy.TrackEvent("banner_system", "banner_clicked", TRACK_TYPE.WIN_A_PRIZE.ToString());
	}
}
