/*
 * Drives the in-game HUD and the game-over sequence by reacting to named EventManager events, and
 * reads its values from EndlessDodge, PDSaveManager and MapController. Timer, coin, heart, star
 * and state events each refresh their part of the HUD. On game over, the ShowGameOverCounter
 * coroutine reveals the won stars, then counts coins up one at a time, saving and announcing each
 * one. It then hands off to AfterGameOverCounter, which shows an end message, a share popup or the
 * game-over buttons. When a message or popup goes first, isWaitingForGameOver holds the buttons
 * back until PopupClosed fires or the message's continue button is pressed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;

public class PixelDodgeUI : MonoBehaviour {
	
	public GameObject game_ui;
	public GameObject main_title_ui;

	public Text game_ui_timer;
	public Text game_ui_top_time;
	public Text game_ui_coins;


	public Heart[] characterLives;
	public Transform[] MonitorStars;
	
	/// <summary>
	/// Set by AfterGameOverCounter when a message or share popup is shown before the buttons;
	/// PopupClosedHandler and ContinueFromGameOverMessage show the buttons only while it is true.
	/// </summary>
	bool isWaitingForGameOver;
	public Transform GameOverCounter;
	public Transform[] GameOverCounterStars;
	public Sprite[] GameOverCounterPlatforms;
	public Image GameOverCounterPlatform;
	public Transform GameOverCounterMultiplierContainer;
	public Text GameOverCounterMultiplier;
	public Text GameOverCounterCounter;
	public Transform GameOverButtons;

	public Transform WithStarsCounter;
	public Transform NoStarsCounter;

	// Game over messages
	public Transform GameOverMessage;
	public Transform GameOverMessage3Stars;
	public Transform GameOverMessageUnlocked;
	public Sprite[] GameOverMessageUnlockedSprites;
	public Image GameOverMessageUnlockedImage;
	/// <summary>
	/// -1 means no unlock is pending; OnMapUnlocked stores the event's id, and ShowGameOverMessages
	/// sets it back to -1 once the unlocked message has been shown.
	/// </summary>
	int mapJustGotUnlockedId = -1;
	public Button ButtonContinueGameOverMessage;

	public Animator HitBorders;
	public Animator PoisonBorders;

	/// <summary>
	/// Each subscription here has a matching StopListening in OnDisable with the same name and
	/// handler, so a disabled UI gets no events; a name changed in one list but not the other
	/// leaves the handler registered.
	/// </summary>
	void OnEnable() {
		EventManager.StartListening("PDTimeChange", HandleTimeChange);
		EventManager.StartListening("PDCoinReceived", HandleCoinReceived);
		EventManager.StartListening("PDHeartReceived", HandleHeartReceived);
		EventManager.StartListening("PDHeartLost", HandleHeartLost);
		EventManager.StartListening("PDUIChangeState", HandleStateChanged);
		EventManager.StartListening("PDGameOver", HandleGameOver);
		EventManager.StartListening("PDGameStarted", HandleGameStarted);
		EventManager.StartListening("PDGameContinued", HandleGameContinued);
		EventManager.StartListening("MapUnlocked", OnMapUnlocked);
		EventManager.StartListening("PopupClosed", PopupClosedHandler);
		EventManager.StartListening("StarPickedUp", StarPickedUpHandler);
	}

	void OnDisable() {
		EventManager.StopListening("PDTimeChange", HandleTimeChange);
		EventManager.StopListening("PDCoinReceived", HandleCoinReceived);
		EventManager.StopListening("PDHeartReceived", HandleHeartReceived);
		EventManager.StopListening("PDHeartLost", HandleHeartLost);
		EventManager.StopListening("PDUIChangeState", HandleStateChanged);
		EventManager.StopListening("PDGameOver", HandleGameOver);
		EventManager.StopListening("PDGameStarted", HandleGameStarted);
		EventManager.StopListening("PDGameContinued", HandleGameContinued);
		EventManager.StopListening("MapUnlocked", OnMapUnlocked);
		EventManager.StopListening("PopupClosed", PopupClosedHandler);
		EventManager.StopListening("StarPickedUp", StarPickedUpHandler);
	}


	/// <summary>
	/// The timer label is set to "0" here because HandleTimeChange only writes it when a
	/// PDTimeChange event arrives.
	/// </summary>
	public void SetUpUI() {
		SetTopTime();
		RefreshLives();
		RefreshCoins();
		RefreshMonitorStars();
		game_ui_timer.text = "0";
	}

	/// <summary>
	/// Turns on the first CurrentlyWonStars icons and turns off the rest; with 3 icons and 2 stars
	/// won, icons 0 and 1 are on and icon 2 is off. Particles and sound play only for an icon that
	/// was inactive, so repeated refreshes don't replay them, and the particle child is switched
	/// off again after 5 seconds.
	/// </summary>
	void RefreshMonitorStars() {
		for(int i = 0; i < MonitorStars.Length; i++) {
			if(i < EndlessDodge.Instance.CurrentlyWonStars) {
				if(!MonitorStars[i].gameObject.activeSelf) {
					MonitorStars[i].gameObject.SetActive(true);
					MonitorStars[i].GetChild(0).gameObject.SetActive(true);
					StartCoroutine(DisableStarParticles(MonitorStars[i].GetChild(0), 5f));
					SoundController.Instance.PlayEffect(SoundController.Instance.snd_gameplay_won_star, 1f, 1f);

				}
			} else {
				if(MonitorStars[i].gameObject.activeSelf) {
					MonitorStars[i].gameObject.SetActive(false);
				}
			}
		}
	}

	void StarPickedUpHandler(GameEventArg ev) {
		RefreshMonitorStars();
	}

	IEnumerator DisableStarParticles(Transform particle, float delayTime) {
		yield return new WaitForSeconds(delayTime);
		particle.gameObject.SetActive(false);
	}
	
	public void RefreshLives() {
		for(int i = 0; i < characterLives.Length; i++) {
			// Slots past CharacterTotalLives are hidden; with 3 total and 2 current, slots 0 and 1
			// get a full heart, slot 2 an empty one, and any further slots are hidden.
			if(i + 1 > EndlessDodge.Instance.CharacterTotalLives) {
				characterLives[i].gameObject.SetActive(false);
			} else {
				characterLives[i].gameObject.SetActive(true);
				if(i < EndlessDodge.Instance.CharacterCurrentLives) {
					// With poison, only slot 0 gets true as the first argument, and every other
					// live slot gets (false, true).
					if(EndlessDodge.Instance.gotPoison) {
						if(i == 0) {
							characterLives[i].changeHeart(true, true);
						} else {
							characterLives[i].changeHeart(false, true);
						}
					}
					else {
						characterLives[i].changeHeart(true, false);
					}
				} else {
					characterLives[i].changeHeart(false, false);
				}
			}
		}
	}
	
	void HandleGameStarted(GameEventArg evt) {
	}
	
	/// <summary>
	/// Hides the banners and game-over buttons and resets the counter animation and its star icons
	/// before play resumes.
	/// </summary>
	void HandleGameContinued(GameEventArg evt) {
		ResetGameOver();
		ResetGameOverCounter();
	}
	
	void HandleGameOver(GameEventArg evt) {
		StartCoroutine(ShowGameOverCounter());
	}
	
	/// <summary>
	/// The branches run in priority order: an end message first, then a share popup if the run beat
	/// 80% of the top time (top 50 needs a timer above 40), and otherwise the buttons at once.
	/// </summary>
	void AfterGameOverCounter() {

		// First, show game over messages
		if(ShowGameOverMessages()) {
			isWaitingForGameOver = true;
		} else if ( EndlessDodge.Instance.timer > MapController.Instance.GetTopTime(MapController.MAP_NAME.UNDEFINED, false) * 0.8f) {			
			PopupShare.Instance.Show(ShareService.Instance.GameoverPhoto.sprite, PopupShare.POPUP_SHARE_TYPE.GOOD_SCORE);
			isWaitingForGameOver = true;
        } else {
			isWaitingForGameOver = false;
			ShowGameOverUI();
        }
	}

	IEnumerator ShowGameOverCounter() {

		// Maps not listed in the switch keep 2 coins per star, and endless play overrides every
		// map with 15.
		int multiplier = 2;
		switch(MapController.Instance.CurrentMap) {
			case MapController.MAP_NAME.CITY:
			multiplier = 3;
			break;
			case MapController.MAP_NAME.DESERT:
			multiplier = 4;
			break;
			case MapController.MAP_NAME.FOREST:
			multiplier = 5;
			break;
			case MapController.MAP_NAME.MOUNTAIN:
			multiplier = 6;
			break;
			case MapController.MAP_NAME.SPACE:
			multiplier = 7;
			break;
			case MapController.MAP_NAME.STADIUM:
			multiplier = 8;
			break;
			case MapController.MAP_NAME.TEMPLE:
			multiplier = 9;
			break;
			case MapController.MAP_NAME.JUNGLE:
			multiplier = 10;
			break;
			case MapController.MAP_NAME.ABYSS:
			multiplier = 11;
			break;
		}
        if (PDSaveManager.IsPlayingEndless) {
            multiplier = 15;
        }

		GameOverCounterMultiplier.text = multiplier.ToString();
		GameOverCounterMultiplierContainer.gameObject.SetActive(false);

		if (PDSaveManager.IsPlayingEndless) {
			// Endless play uses platform sprite 0; otherwise the sprite array is indexed by map
			// id.
			GameOverCounterPlatform.sprite = GameOverCounterPlatforms[0];
		} else {
			GameOverCounterPlatform.sprite = GameOverCounterPlatforms[MapController.GetMapId(MapController.Instance.CurrentMap)];
		}
		

		if(EndlessDodge.Instance.CurrentlyWonStars > 0) {
			WithStarsCounter.gameObject.SetActive(true);
			NoStarsCounter.gameObject.SetActive(false);
		} else {
			WithStarsCounter.gameObject.SetActive(false);
			NoStarsCounter.gameObject.SetActive(true);
		}

		// All star icons are hidden before the "show" trigger so that, after the 2-second wait,
		// they can appear one by one with a blip each.
		for(int i = 0; i < GameOverCounterStars.Length; i++) {
			GameOverCounterStars[i].gameObject.SetActive(false);
		}
		GameOverCounter.GetComponent<Animator>().SetTrigger("show");
		yield return new WaitForSeconds(2f);
		for(int i = 0; i < GameOverCounterStars.Length; i++) {
			if(EndlessDodge.Instance.CurrentlyWonStars > i) {
				GameOverCounterStars[i].gameObject.SetActive(true);
				SoundController.Instance.PlayEffect(SoundController.Instance.snd_blip, 1f, 1f);
				yield return new WaitForSeconds(0.2f);
			} else {
				GameOverCounterStars[i].gameObject.SetActive(false);
			}
		}
		yield return new WaitForSeconds(0.5f);
		SoundController.Instance.PlayEffect(SoundController.Instance.snd_blip, 1f, 1f);
		GameOverCounterMultiplierContainer.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		// With 3 stars in DESERT this is 3 * 4 = 12 coins.
		int coinsWon = EndlessDodge.Instance.CurrentlyWonStars * multiplier;

		// The counter label itself is the running count; counting starts from its value, which
		// Start sets to "0", so coins already shown are not granted again.
		int coinsAlreadyGiven = int.Parse(GameOverCounterCounter.text);
		float coin_delay = 0.1f;
		// More than 50 coins left ticks every 0.025s and more than 25 every 0.05s, otherwise 0.1s;
		// 60 coins take about 1.5 seconds.
		if(coinsWon - coinsAlreadyGiven > 50) {
			coin_delay = 0.025f;
		} else if(coinsWon - coinsAlreadyGiven > 25) {
			coin_delay = 0.05f;
		}

		for(int i = coinsAlreadyGiven; i < coinsWon; i++) {
			GameOverCounterCounter.text =  (int.Parse(GameOverCounterCounter.text) + 1).ToString();
			SoundController.Instance.PlayEffect(SoundController.Instance.snd_coin, 1f, 1f);

			// Each coin is saved and announced on its own, so HandleCoinReceived updates the coin
			// label and the achievement totals once per coin.
			PDSaveManager.Coins++;
			EventManager.TriggerEvent("PDCoinReceived", new PDGameCoinEvent { amount = 1, source = "STARS" });

			yield return new WaitForSeconds(coin_delay);
		}
		yield return new WaitForSeconds(0.2f);

		AfterGameOverCounter();
	}
	
	void ResetGameOver() {
		BannerSystem.Instance.HideBanners();
		GameOverButtons.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// withNoAnim fires "show_no_anim" and leaves the star icons as they are; otherwise the stars
	/// are hidden and "reset" is fired.
	/// </summary>
	public void ResetGameOverCounter(bool withNoAnim = false) {
		if(withNoAnim) {
			GameOverCounter.GetComponent<Animator>().SetTrigger("show_no_anim");
		} else {
			for(int i = 0; i < GameOverCounterStars.Length; i++) {
				GameOverCounterStars[i].gameObject.SetActive(false);
			}
			GameOverCounter.GetComponent<Animator>().SetTrigger("reset");
		}
	}

	void ShowGameOverUI() {
		BannerSystem.Instance.ShowBanners();
		GameOverButtons.gameObject.SetActive(true);
		// With a controller, the first child button gets focus so it can be pressed without a
		// pointer.
		if(CoreServices.Instance.HasController()) {
			GameOverButtons.GetChild(0).GetComponent<Button>().Select();
		}
	}

	/// <summary>
	/// With fewer than 3 stars, the three-star hint shows when not in endless play and the next map
	/// (id + 1) is locked. With 3 or more, the unlocked message shows only if a MapUnlocked event
	/// was received. Returns whether either was shown; the continue button is focused 0.5s later.
	/// </summary>
	public bool ShowGameOverMessages() {
		bool showedMessageThisTime = false;

		// Only show next map message if player has
		// gotten one star in this map
		if(EndlessDodge.Instance.CurrentlyWonStars < 3) {
			if(
				!PDSaveManager.IsPlayingEndless &&
				MapController.Instance.IsMapLocked(MapController.GetMapName(MapController.GetMapId(MapController.Instance.CurrentMap) + 1), false)
			) {
				GameOverMessageUnlocked.gameObject.SetActive(false);
				GameOverMessage3Stars.gameObject.SetActive(true);
				showedMessageThisTime = true;
			}
		} else {
			if(EndlessDodge.Instance.CurrentlyWonStars >= 3 && mapJustGotUnlockedId >= 0) {
				showedMessageThisTime = true;
				mapJustGotUnlockedId = -1;
				GameOverMessage3Stars.gameObject.SetActive(false);
				GameOverMessageUnlockedImage.sprite = GameOverMessageUnlockedSprites[MapController.GetMapId(MapController.Instance.CurrentMap)];
				GameOverMessageUnlocked.gameObject.SetActive(true);
			}
		}

		if(showedMessageThisTime) {
			GameOverMessage.GetComponent<Animator>().SetTrigger("show");
			Invoke("SelectGameOverMessageButton", 0.5f);
		}

		Debug.Log("SHOWED GAME OVER MESSAGE: " + showedMessageThisTime);

		return showedMessageThisTime;

	}

	void SelectGameOverMessageButton() {
		if(CoreServices.Instance.HasController()) {
			ButtonContinueGameOverMessage.Select();
		}
	}

	void OnMapUnlocked(GameEventArg evt) {
		// Assumes the event is a MapUnlockedEvent; any other type leaves mapUnlocked null and the
		// next line throws.
		MapUnlockedEvent mapUnlocked = evt as MapUnlockedEvent;
		mapJustGotUnlockedId = mapUnlocked.id;
	}
	
	void HandleStateChanged(GameEventArg evt) {
		PDGameState newState = (evt as PDGameStateChangedEvent).state;
		// Entering play hides the buttons and resets the counter; states other than InGame and
		// Main leave both panels as they are.
		if (newState == PDGameState.InGame) {
			main_title_ui.SetActive(false);
			game_ui.SetActive(true);

			GameOverButtons.gameObject.SetActive(false);
			ResetGameOverCounter();
		} else if (newState == PDGameState.Main) {
			game_ui.SetActive(false);
			main_title_ui.SetActive(true);		
		}
	}
	
	void SetTopTime() {
		game_ui_top_time.text = MapController.Instance.GetTopTime(MapController.MAP_NAME.UNDEFINED, false).ToString("0");
	}


	void HandleTimeChange(GameEventArg evt) {
		float time = (evt as PDGameTimeEvent).time;
		
		// The time is floored for display, and the top-time label follows it live once it passes
		// the stored top time; 41.7 against a top of 40 shows 41 in both.
		game_ui_timer.text = Mathf.Floor(time).ToString("0");

		// If new top time, update top time label as well
		if(time > MapController.Instance.GetTopTime(MapController.MAP_NAME.UNDEFINED, false)) {
			game_ui_top_time.text = Mathf.Floor(time).ToString("0");
		}
	}
	
	void HandleCoinReceived(GameEventArg evt) {
		PDGameCoinEvent coinEvent = evt as PDGameCoinEvent;
		
		// Count Collected coins
		EventTracker.TotalCoinsPickedUp += coinEvent.amount;
		// Thresholds are strict, so 300 coins do not unlock the first one, and past a threshold
		// the unlock call repeats on every later coin event.
		if(EventTracker.TotalCoinsPickedUp > 300) { PlayServices.Instance.UnlockAchievement(Achievements.MoneyInThePocket); }
		if(EventTracker.TotalCoinsPickedUp > 1000) { PlayServices.Instance.UnlockAchievement(Achievements.GoldRush); }
		if(EventTracker.TotalCoinsPickedUp > 5000) { PlayServices.Instance.UnlockAchievement(Achievements.RichieRich); }
		if(EventTracker.TotalCoinsPickedUp > 10000) { PlayServices.Instance.UnlockAchievement(Achievements.Magnate); }
		
		RefreshCoins();
	}

	void HandleHeartReceived(GameEventArg evt) {
		RefreshLives();
	}

	void HandleHeartLost(GameEventArg evt) {
		RefreshLives();
		HitBorders.SetTrigger("hit");
	}

	void Start() {
		GameOverCounterCounter.text = "0";

		RefreshCoins();
	}

	public void RefreshCoins() {
		game_ui_coins.text = PDSaveManager.Coins.ToString();
	}

	void PopupClosedHandler(GameEventArg ev) {
		// Both this and ContinueFromGameOverMessage end a game-over that AfterGameOverCounter held
		// back.
		if(isWaitingForGameOver) {
			ShowGameOverUI();
		}
	}

	public void ContinueFromGameOverMessage() {
		GameOverMessage.GetComponent<Animator>().SetTrigger("hide");
		if(isWaitingForGameOver) {
			ShowGameOverUI();
		}
	}
}
