/*
 * Links the menus and overlays to the gameplay object and keeps them in step. Awake makes this the
 * scene singleton, creates the core-services object if none exists yet, and loads saved data and
 * event tracking. Button entry points such as ShowStore or ShowSettings share one pattern: a
 * shared ButtonLock, a click sound, then a delayed method that swaps panels, hides or shows the
 * map platform and the character, and moves gamepad focus. Hide methods undo those swaps,
 * returning to the game-over view or the store. It also works out free-gift cooldowns from the
 * number of gifts awarded, checks whether the 30-minute offer has run out, and starts a round by
 * changing PDGameState, which raises a "PDUIChangeState" event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TapjoyUnity;

/*MANAGER QUE MANEJA LA RELACIÓN UI - GAME_LOGIC*/

public class PixelDodgeManager : MonoBehaviour 
{
	/// <summary>
	/// Seconds between the click and the delayed panel change. It is also passed to PlayEffect with
	/// every click sound.
	/// </summary>
	public const float BUTTON_TOGGLE_ANIM_TIME = 0.2f;
	/// <summary>
	/// Longer than BUTTON_TOGGLE_ANIM_TIME (0.3 s against 0.2 s), so the lock is still held when
	/// the delayed method runs. A second tap within 0.3 s is ignored.
	/// </summary>
	public const float BUTTON_LOCK_TIME = 0.3f;
	/// <summary>
	/// Minutes. Check30MinBenefitsEnded compares it against TotalMinutes, so the offer counts as
	/// ended once more than 10 minutes have passed.
	/// </summary>
	public const double BONUS_30MIN_CHARACTER_TIME = 10;

	public GameObject PrefabCoreServices;

	/// <summary>
	/// Written only by ChangeGameState in this class.
	/// </summary>
	public PDGameState gameState;

	//Scripts
	public PixelDodgeUI gameUI;
	public Transform GameOverUI;
	public Transform InGameUI;
	public EndlessDodge game_logic;
	/// <summary>
	/// Only the first manager to wake sets this; any later one leaves it unchanged.
	/// </summary>
	public static PixelDodgeManager Instance = null;
	public StoreUINew StoreUI;
	public MainMenuUI MenuUI;
	public WinAPrizeUI UIWinAPrize;
	public Transform SettingsUI;
	public GiftBoxUI UIGiftBox;
	public MapController MapController;
	public MessageUI MessageControl;
	public StorePurchaseCoinsUI PurchaseCoinsUI;
	/// <summary>
	/// One flag guards every locked button, so tapping any of them briefly blocks all the others
	/// until RemoveButtonLock runs.
	/// </summary>
	public bool ButtonLock = false;
	public GameObject settingsNormal;

	//Controller support
	public Button DefaultGamepadSelectionMain;
	public Button DefaultGamepadSelectionCharacterStore;
	public Button DefaultGamepadSelectionSettings;
	public Button DefaultGamepadSelectionSettingsCredits;

	/// <summary>
	/// When true, closing settings saves and reloads the scene instead of returning to the menu.
	/// </summary>
	public bool LanguageWasReset = false;

	/// <summary>
	/// Core services are created before the save data is loaded, and both happen in Awake, so the
	/// data is ready before this object's Start runs.
	/// </summary>
	void Awake()
	{
		if(Instance == null)
			Instance = this;

		//Core Services Instanciation
		if(CoreServices.Instance == null)
		{
			Debug.Log("CORE SERVICES CREATE");
			Instantiate(PrefabCoreServices, Vector3.zero, Quaternion.identity);
		}

		PDSaveManager.LoadData();
		EventTracker.Load();
	}

	/// <summary>
	/// Game logic stays active in both InGame and Store and is turned off only in Main.
	/// </summary>
	private void ChangeGameState(PDGameState state)
	{
		gameState = state;

		if(gameState == PDGameState.InGame)
		{
			game_logic.gameObject.SetActive(true);
		}
		else if(gameState == PDGameState.Store)
        {
			game_logic.gameObject.SetActive(true);
        }
		else
		{
			game_logic.gameObject.SetActive(false);
		}
		
		// The event is raised after game_logic has been switched, so listeners already see the new
		// active state.
		EventManager.TriggerEvent("PDUIChangeState", new PDGameStateChangedEvent (){state = state});
	}

	public void ShowPurchaseCoinsUI()
	{
		PurchaseCoinsUI.Show ();
	}

	public void ShowLeaderboard()
	{
		if (!ButtonLock)
		{
			ButtonLock = true;
			// Invoke finds the method by its name string, so renaming RemoveButtonLock would leave
			// the lock set with no error.
			Invoke("RemoveButtonLock", BUTTON_LOCK_TIME);

			SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, BUTTON_TOGGLE_ANIM_TIME, 1f);
			// Waits so the click sound and the button animation can play before the leaderboard
			// opens.
			Invoke ("ShowLeaderboardDelayed", BUTTON_TOGGLE_ANIM_TIME);
		}
	}

	void RemoveButtonLock()
	{
		this.ButtonLock = false;
	}

	void ShowLeaderboardDelayed()
	{
		// PlayServices signs the player in first if needed and opens the leaderboard once sign-in
		// succeeds.
		PlayServices.Instance.ShowLeaderboard (); 
	}

	public void ShowAchievements()
	{
		if (!ButtonLock)
		{
			ButtonLock = true;
			Invoke("RemoveButtonLock", BUTTON_LOCK_TIME);

			SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, BUTTON_TOGGLE_ANIM_TIME, 1f);
			Invoke ("ShowAchievementsDelayed", BUTTON_TOGGLE_ANIM_TIME);
		}
	}

	public void ShowAchievementsDelayed()
	{
		PlayServices.Instance.ShowAchievements (); 
	}

	public void ShowStore()
	{
		if (!ButtonLock)
		{
			ButtonLock = true;
			Invoke("RemoveButtonLock", BUTTON_LOCK_TIME);

			SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, BUTTON_TOGGLE_ANIM_TIME, 1f);
			Invoke ("ShowStoreDelayed", BUTTON_TOGGLE_ANIM_TIME);
		}
	}

	public void ShowStoreDelayed()
	{
		// The platform is hidden while the store is open and shown again by HideStore.
		MapController.HidePlatform();

		MenuUI.gameObject.SetActive (false);
		StoreUI.gameObject.SetActive (true);

		// Gives controller navigation a starting button inside the store.
		DefaultGamepadSelectionCharacterStore.Select();
	}

	/// <summary>
	/// Reverses ShowStoreDelayed and spawns a character of the given type at the origin before the
	/// menu comes back.
	/// </summary>
	public void HideStore(CharacterControl.CHARACTERS characterLoadedType)
	{
		StoreUI.gameObject.SetActive (false);

		MapController.ShowPlatform();

		CharacterControl.Instance.InstanciateCharacterPrefab (characterLoadedType, Vector3.zero);

		MenuUI.gameObject.SetActive (true);

		DefaultGamepadSelectionMain.Select();
	}

	public void ShowWinPrize()
	{
		if (!ButtonLock)
		{
			ButtonLock = true;
			Invoke("RemoveButtonLock", BUTTON_LOCK_TIME);

			SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, BUTTON_TOGGLE_ANIM_TIME, 1f);
			// Cost and origin are set before the delayed activation, so the panel already holds
			// them when it is enabled.
			UIWinAPrize.Cost = WinAPrizeUI.FROM_BANNER_COST;
			UIWinAPrize.FromGameOverBanner = true;
			Invoke ("ShowWinPrizeDelayed", BUTTON_TOGGLE_ANIM_TIME);
		}
	}

	public void ShowWinPrizeFromStore()
	{
		if (!ButtonLock)
		{
			ButtonLock = true;
			Invoke("RemoveButtonLock", BUTTON_LOCK_TIME);

			SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, BUTTON_TOGGLE_ANIM_TIME, 1f);
			UIWinAPrize.Cost = WinAPrizeUI.FROM_STORE_COST;
			UIWinAPrize.FromGameOverBanner = false;
			Invoke ("ShowWinPrizeDelayed", BUTTON_TOGGLE_ANIM_TIME);
		}
	}

	void ShowWinPrizeDelayed()
	{
		//GameOver - Activamos la UI de WinPrize y desactivar la GameOver y la banner bottom de WAP
		if (BannerSystem.Instance != null)
			BannerSystem.Instance.BannerBottomWinAPrice.SetActive(false);
		UIWinAPrize.gameObject.SetActive (true);

		MapController.HidePlatform();

		CharacterControl.Instance.HideCharacter();
		GameOverUI.gameObject.SetActive (false);
		InGameUI.gameObject.SetActive (false);
		StoreUI.gameObject.SetActive (false);
	}

	/// <summary>
	/// The flag picks the return path: the game-over and in-game views, or the store with a forced
	/// character.
	/// </summary>
	public void HideWinPrize(bool isFromGameOverBanner, CharacterControl.CHARACTERS forcedCharacter)
	{
		if (isFromGameOverBanner)
		{
			//GameOver - Desactivamos la UI de WinPrize y activar la gameover y la banner bottom de WAP
			gameUI.RefreshCoins ();

			MapController.ShowPlatform();

			GameOverUI.gameObject.SetActive (true);
			InGameUI.gameObject.SetActive (true);
			gameUI.ResetGameOverCounter (true);
		}
		else
		{
			// These store fields are set before the store is reactivated.
			StoreUI.ForceCharacter = forcedCharacter;
			StoreUI.RefreshCoinsCounter ();
			StoreUI.IsReturningFromWinaPrize = true;
			StoreUI.gameObject.SetActive (true);

		}

		// The prize background and avatar are turned off first, so the next opening doesn't start
		// with the last prize showing.
		UIWinAPrize.BgPrize.gameObject.SetActive (false);
		UIWinAPrize.PrizedAvatarContainer.gameObject.SetActive (false);
		UIWinAPrize.gameObject.SetActive (false);
	}

	public void ShowFreeGift()
	{
		if (!ButtonLock)
		{
			ButtonLock = true;
			Invoke("RemoveButtonLock", BUTTON_LOCK_TIME);

			SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, BUTTON_TOGGLE_ANIM_TIME, 1f);

			UIGiftBox.Source = GiftBoxUI.GIFT_TYPE.FREE;

			Invoke ("OpenGiftUIDelayed", BUTTON_TOGGLE_ANIM_TIME);
		}
	}

	void OpenGiftUIDelayed()
	{
		UIGiftBox.gameObject.SetActive (true);

		MapController.HidePlatform();

		CharacterControl.Instance.HideCharacter();
		GameOverUI.gameObject.SetActive (false);
		InGameUI.gameObject.SetActive (false);
	}

	/// <summary>
	/// Opens immediately, with no lock, sound or delay, unlike the other gift entry points.
	/// </summary>
	public void ShowVideoGift()
	{
		UIGiftBox.Source = GiftBoxUI.GIFT_TYPE.VIDEO;

		UIGiftBox.gameObject.SetActive (true);

		MapController.HidePlatform();

		CharacterControl.Instance.HideCharacter();
		GameOverUI.gameObject.SetActive (false);
		InGameUI.gameObject.SetActive (false);
	}

	/// <summary>
	/// Returns to the game-over view and refreshes coins, because a gift may have changed the
	/// balance.
	/// </summary>
	public void HideFreeGift()
	{
		gameUI.RefreshCoins ();

		UIGiftBox.PrizeBg.gameObject.SetActive (false);
		UIGiftBox.gameObject.SetActive (false);
		MapController.ShowPlatform();
		GameOverUI.gameObject.SetActive (true);
		InGameUI.gameObject.SetActive (true);
		gameUI.ResetGameOverCounter (true);
	}

	public void StartGame()
	{
		// The offer expiry is checked before the state changes, so expired benefits are removed
		// before the round begins.
		Check30MinBenefitsEnded ();
		ChangeGameState (PDGameState.InGame);
		PDSaveManager.RUNTIME_GAMES_PLAYED++;
		SoundController.Instance.StopMenuMusic();
		SoundController.Instance.PlayGameplayMusic();
	}

	/// <summary>
	/// Returns true only when the offer flag is 1 and more than 10 minutes have passed; a missing
	/// key or any other flag value returns false.
	/// </summary>
	public bool Check30MinBenefitsEnded()
	{
		if (PlayerPrefs.HasKey ("LIMITED_OFFER_30MIN_RUNNING") && PlayerPrefs.GetInt ("LIMITED_OFFER_30MIN_RUNNING") == 1) {

			// The start time is stored as a string of DateTime ticks. It is parsed back and
			// subtracted from UnbiasedTime's current time.
			TimeSpan TSpan = UnbiasedTime.Instance.Now() - new DateTime (Convert.ToInt64( PlayerPrefs.GetString ("LIMITED_OFFER_30MIN_RUNNING_TIME_START")));
			Debug.Log("30MIN OFFER TIME: " + TSpan.TotalMinutes.ToString());

			// Strictly greater than, so exactly 10 minutes does not end the offer. For example, 12
			// minutes: 12 > 10, so benefits are downgraded and the method returns true.
			if (TSpan.TotalMinutes > BONUS_30MIN_CHARACTER_TIME) {
				PowerupsController.Instance.Downgrade30MinBenefits ();
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// The cooldown grows with giftsAwarded: 1 gives 3 min, 2 gives 30 min, 3 gives 1 h, 4 gives 3
	/// h, 5 gives 6 h, and any other count gives 24 h. For example, with 3 gifts awarded and the
	/// last one 45 minutes ago, TotalHours is 0.75, which is less than 1, so it returns false.
	/// </summary>
	public bool isGiftAvailable()
	{
		Debug.Log("LAST FREE GIFT TIME: " + PDSaveManager.dateLastFreeGift);
		TimeSpan TSpan = UnbiasedTime.Instance.Now() - PDSaveManager.dateLastFreeGift;
		Debug.Log("LAST FREE GIFT: handed " + TSpan.TotalMinutes + " minutes ago");

		//First check the tiempo has passed
		if (PDSaveManager.giftsAwarded == 1) {
			if (TSpan.TotalMinutes >= 3) {
				return true;
			}
		}
		else if (PDSaveManager.giftsAwarded == 2) {
			if (TSpan.TotalMinutes >= 30) {
				return true;
			}
		}
		else if (PDSaveManager.giftsAwarded == 3) {
			if (TSpan.TotalHours >= 1) {
				return true;
			}
		}
		else if (PDSaveManager.giftsAwarded == 4) {
			if (TSpan.TotalHours >= 3) {
				return true;
			}
		}
		else if (PDSaveManager.giftsAwarded == 5) {
			if (TSpan.TotalHours >= 6) {
				return true;
			}
		}
		else
		{
			if(TSpan.TotalHours >= 24)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Returns minutes for the same tiers as isGiftAvailable (3, 30, 60, 180, 360, 1440). The two
	/// methods must be changed together.
	/// </summary>
	public int GetNextGiftTime()
	{
		if (PDSaveManager.giftsAwarded == 1) {
			Debug.Log("FREE GIFT next set to 3 minutes");
			return 3;
		}
		else if (PDSaveManager.giftsAwarded == 2) {
			Debug.Log("FREE GIFT next set to 30 minutes");
			return 30;
		}
		else if (PDSaveManager.giftsAwarded == 3) {
			Debug.Log("FREE GIFT next set to 1 hour");
			return 60;
		}
		else if (PDSaveManager.giftsAwarded == 4) {
			Debug.Log("FREE GIFT next set to 3 hours");
			return 180;
		}
		else if (PDSaveManager.giftsAwarded == 5) {
			Debug.Log("FREE GIFT next set to 6 hours");
			return 360;
		}
		else
		{
			Debug.Log("FREE GIFT next set to 24 hours");
			return 1440;
		}
	}

	public void ShowMissionGift()
	{
		if (!ButtonLock)
		{
			ButtonLock = true;
			Invoke("RemoveButtonLock", BUTTON_LOCK_TIME);

			SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, BUTTON_TOGGLE_ANIM_TIME, 1f);

			// The source is set before the delayed opening, so the gift box knows it is a mission
			// gift when it activates.
			UIGiftBox.Source = GiftBoxUI.GIFT_TYPE.MISSION;

			Invoke ("ShowMissionGiftDelayed", BUTTON_TOGGLE_ANIM_TIME);
		}
	}

	void ShowMissionGiftDelayed()
	{
		UIGiftBox.gameObject.SetActive (true);
		MapController.HidePlatform();
		CharacterControl.Instance.HideCharacter();
		GameOverUI.gameObject.SetActive (false);
		InGameUI.gameObject.SetActive (false);
	}

	/// <summary>
	/// Plays the click sound without taking ButtonLock.
	/// </summary>
	public void HideSettings()
	{
		SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, BUTTON_TOGGLE_ANIM_TIME, 1f);
		Invoke("HideSettingsDelayed", BUTTON_TOGGLE_ANIM_TIME);
	}

	void HideSettingsDelayed()
	{
		if (LanguageWasReset) {
			// Saves before reloading, because loading the scene by name throws away everything in
			// memory.
			PDSaveManager.SaveData ();
			Application.LoadLevel ("dodge-play");
		}
		else
		{
			MapController.ShowPlatform();
			CharacterControl.Instance.ShowCharacter();
			SettingsUI.gameObject.SetActive (false);
			MenuUI.gameObject.SetActive (true);

			settingsNormal.SetActive(true);

			// Focus goes back to the main menu button so the controller can navigate again.
			DefaultGamepadSelectionMain.Select();
		}
	}

	public void ShowSettings()
	{
		if (!ButtonLock)
		{
			ButtonLock = true;
			Invoke("RemoveButtonLock", BUTTON_LOCK_TIME);

			SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, BUTTON_TOGGLE_ANIM_TIME, 1f);
			Invoke ("ShowSettingsDelayed", BUTTON_TOGGLE_ANIM_TIME);
		}
	}

	void ShowSettingsDelayed()
	{
		MapController.HidePlatform();
		CharacterControl.Instance.HideCharacter();
		MenuUI.gameObject.SetActive (false);
		SettingsUI.gameObject.SetActive (true);

		DefaultGamepadSelectionSettings.Select();
	}

	void Start()
	{
		// Friend scores are requested only once a Facebook friend list has been loaded.
		if (FacebookController.Instance.FacebookFriends != null) {
			AWSManager.Instance.GetFacebookScores ();
		}

		SoundController.Instance.StopLoopedEffect ();
	}

	public void RateUs()
	{
		SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, BUTTON_TOGGLE_ANIM_TIME, 1f);
		Invoke ("RateUsDelayed", BUTTON_TOGGLE_ANIM_TIME);
	}

	public void RateUsDelayed()
	{
		Application.OpenURL ("market://details?id=com.rentalia.pixeldodgers");
		// The rated flag is set and saved as soon as the store page is opened.
		PDSaveManager.isRated = true;
		PDSaveManager.SaveData ();
	}

	public void NotifyNextGift(int minutes)
	{
		// Minutes, the same unit that GetNextGiftTime returns.
		PushNotificationsControl.Instance.ScheduleNotifyFreeGift (minutes);
	}
}

/// <summary>
/// Store behaves like InGame for game logic activation; only Main turns it off.
/// </summary>
public enum PDGameState { Main, InGame, Store }
