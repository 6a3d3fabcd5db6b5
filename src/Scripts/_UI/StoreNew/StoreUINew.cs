/*
 * Runs the character store screen. It shows one character at a time, pages through
 * AvailableCharacters, sells locked characters and coin-priced powerups, and leaves by playing or
 * going back. Every change of character goes through LoadCharacter, which rebuilds the avatar,
 * shows either Play or Purchase, refreshes the powerup boxes and, for unlocked characters, may
 * roll one limited-time offer per visit. The button handlers share a ButtonLock debounce and do
 * their real work in delayed Invoke calls. OnEnable subscribes to purchase, ad, offerwall and
 * popup events, OnDisable unsubscribes them, and counters and offer state persist in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using TapjoyUnity;
using UnityEngine.Analytics;

public class StoreUINew : MonoBehaviour
{
	public Transform AvatarContainer;
    public Transform ButtonPlay;
    public Transform ButtonPurchase;
    public Text TextButtonPurchase;
    public StorePowerupBox[] PowerupBoxes;


	public Transform Veil;
	public Text TextCoins;
	/// <summary>
	/// Order of this list sets the paging order for the left and right buttons; when it is left
	/// empty in the Inspector, Start fills it from CharacterControl.Instance.Characters.
	/// </summary>
	public List<CharacterControl.CHARACTERS> AvailableCharacters;
	public Text TextName;
	public Text TextLevel;
    public Text TextUnlocked;
    /// <summary>
    /// Character that GoBack returns to; OnEnable captures it only when no ForceCharacter is set,
    /// so a forced visit keeps whatever value was stored before.
    /// </summary>
    public CharacterControl.CHARACTERS OriginalCharacter;
	/// <summary>
	/// Debounce shared by every button handler: it is set on press and cleared 0.3 s later by
	/// RemoveButtonLock, so a second press inside that window is ignored.
	/// </summary>
	private bool ButtonLock = false;
    /// <summary>
    /// One-shot override for the character shown on the next OnEnable; it is reset to UNDEFINED as
    /// soon as it is used.
    /// </summary>
    public CharacterControl.CHARACTERS ForceCharacter = CharacterControl.CHARACTERS.UNDEFINED;

    public Transform LimitedTimeOfferPopup;
    public Transform LimitedTimeOfferPopup_IAP;
    public GameObject LimitedTimeOfferPopupControllerFirstSelect;
    public GameObject LimitedTimeOfferPopupControllerFirstSelect_IAP;
    /// <summary>
    /// Limits the store to one limited-time offer popup per visit: OnEnable clears it and either
    /// show coroutine sets it.
    /// </summary>
    bool WasLimitedTimeOfferShown = false;

    /// <summary>
    /// Carries the share type from where the screenshot is taken to ShowSharePopup, which runs
    /// through Invoke and so cannot take it as an argument.
    /// </summary>
    public PopupShare.POPUP_SHARE_TYPE TypeOfShareImageTaken;

    public Material GrayScaleCharacterShader;

    public Image LimitedOffer_RewardedVideo_Avatar;

    /// <summary>
    /// One-shot flags read by the next OnEnable: the first skips the store-opened counting, the
    /// second tags the analytics source as BANNER; OnEnable clears both at its end.
    /// </summary>
    public bool IsReturningFromWinaPrize = false;
    public bool IsReturningFromUpgradeBanner = false;

    private string CurrentCurrency = string.Empty;
    
    /// <summary>
    /// Runs on every showing of the store: registers the handlers, sets the veil tint and coin
    /// text, loads the starting character and counts the visit.
    /// </summary>
    void OnEnable()
    {
        EventManager.StartListening("CoinsPurchased", HandleCoinsPurchased);
        EventManager.StartListening("CharacterPurchased", HandleCharacterPurchased);
        EventManager.StartListening("CoinsWonOfferwall", HandleCoinsWonOfferwallWon);
        EventManager.StartListening("VideoAdCompleted", VideoAdCompletedHandler);
        EventManager.StartListening("PopupClosed", PopupClosedHandler);
        EventManager.StartListening("IAPOfferPurchased", IAPOfferPurchasedEvent);

		// Sets the price tag from the current character up front; LoadCharacter sets it again
		// whenever a locked character is shown.
		TextButtonPurchase.text = PurchaseManager.Instance.GetPriceTag(PurchaseManager.Instance.GetCharacterStoreId(CharacterControl.Instance.CurrentCharacter.Type));

        // Re-arms the offer so each visit can show at most one popup again.
        WasLimitedTimeOfferShown = false;

        // Light translucent white veil over the city, forest and space maps or in endless play,
        // otherwise a dark translucent one.
        if (MapController.Instance.CurrentMap == MapController.MAP_NAME.CITY || MapController.Instance.CurrentMap == MapController.MAP_NAME.FOREST || MapController.Instance.CurrentMap == MapController.MAP_NAME.SPACE || PDSaveManager.IsPlayingEndless)
            Veil.GetComponent<Image>().color = new Color(1, 1, 1, 0.2f);
        else
            Veil.GetComponent<Image>().color = new Color(0, 0, 0, 0.4f);


        RefreshCoinsCounter();


        // With no forced character, the current character is both shown and remembered as the one
        // GoBack returns to.
        if (ForceCharacter == CharacterControl.CHARACTERS.UNDEFINED)
        {
            OriginalCharacter = CharacterControl.Instance.CurrentCharacter.Type;
            LoadCharacter(CharacterControl.Instance.CurrentCharacter.Type);
        }
        else
        {
            // Consumed here so the next plain opening falls back to the current character.
            LoadCharacter(ForceCharacter);
            ForceCharacter = CharacterControl.CHARACTERS.UNDEFINED;
        }


        // Returning from Win a Prize does not count as a new store opening.
        if (!IsReturningFromWinaPrize)
        { 
            // Persistent count of store openings; it starts at 1 when the key is missing.
            if (PlayerPrefs.HasKey("CHARACTER_STORE_OPENED"))
                PlayerPrefs.SetInt("CHARACTER_STORE_OPENED", PlayerPrefs.GetInt("CHARACTER_STORE_OPENED") + 1);
            else
                PlayerPrefs.SetInt("CHARACTER_STORE_OPENED", 1);

            // Only the first three openings are reported, each under its own name: count 1 gives
            // FIRST, 2 gives SECOND and 3 gives THIRD.
            if (PlayerPrefs.GetInt("CHARACTER_STORE_OPENED") <= 3)
            {

                string eventName = "characterStoreOpened_FIRST";
                if (PlayerPrefs.GetInt("CHARACTER_STORE_OPENED") == 2)
                    eventName = "characterStoreOpened_SECOND";
                else if (PlayerPrefs.GetInt("CHARACTER_STORE_OPENED") == 3)
                    eventName = "characterStoreOpened_THIRD";


                var CustomEventData = new Dictionary<string, object>();
                CustomEventData.Add("source", IsReturningFromUpgradeBanner ? "BANNER" : "MAIN");//BANNER or main
                CustomEventData.Add("gamesPlayed", PDSaveManager.gamesPlayedTotal);
                CustomEventData.Add("session", PlayerPrefs.GetInt("SESSIONS_SO_FAR"));
                CustomEventData.Add("sessionTime", Mathf.FloorToInt(CoreServices.Instance.SessionTime));

                Analytics.CustomEvent(eventName, CustomEventData);
            }
        }



        // Cleared last so these flags affect only this one enable.
        IsReturningFromWinaPrize = false;
        IsReturningFromUpgradeBanner = false;
    }

    /// <summary>
    /// Mirrors OnEnable so no handler stays registered while the store is hidden.
    /// </summary>
    void OnDisable()
    {
        EventManager.StopListening("CoinsPurchased", HandleCoinsPurchased);
        EventManager.StopListening("CharacterPurchased", HandleCharacterPurchased);
        EventManager.StopListening("CoinsWonOfferwall", HandleCoinsWonOfferwallWon);
        EventManager.StopListening("VideoAdCompleted", VideoAdCompletedHandler);
        EventManager.StopListening("PopupClosed", PopupClosedHandler);
        EventManager.StopListening("IAPOfferPurchased", IAPOfferPurchasedEvent);
    }

    /// <summary>
    /// With a controller, puts focus back on whichever of Play or Purchase is visible;
    /// LoadCharacter keeps exactly one of the two active.
    /// </summary>
    void PopupClosedHandler(GameEventArg evt)
    {
        if (CoreServices.Instance.HasController())
        {
            if (ButtonPlay.gameObject.activeSelf)
            {
                ButtonPlay.GetComponent<Button>().Select();
            }
            else
            {
                ButtonPurchase.GetComponent<Button>().Select();
            }
        }
    }

    /// <summary>
    /// Plays coin sounds for coins won from the offerwall and shows the new balance.
    /// </summary>
    void HandleCoinsWonOfferwallWon(GameEventArg evt)
    {
        PDGameCoinEvent coinevt = evt as PDGameCoinEvent;



        // One coin sound per coin, capped at ten and spread over about a second: for an amount of
        // 25, ten calls fire at 0.01 s, 0.11 s and so on up to 0.91 s; zero or negative amounts
        // play none.
        for (int i = 0; i < ((coinevt.amount>10)?10:coinevt.amount); i++)
        {
            Invoke("SoundCoin", (i + 0.1f) / 10f);
        }

        RefreshCoinsCounter();
    }

    /// <summary>
    /// Grants the reward only for a successful video whose id string matches LIMITED_TIME_OFFER,
    /// which is the video PlayLimitedTimeOffer requests.
    /// </summary>
    void VideoAdCompletedHandler(GameEventArg evt)
    {
        PDVideoAdEvent vevt = evt as PDVideoAdEvent;

        if(vevt.eventCall == AdsController.REWARDED_VIDEO_IDS.LIMITED_TIME_OFFER.ToString() && vevt.success)
        {
            // Grant reward: benefit up to 30 minutes
            CancelLimitedTimeOffer();
            // The popup is hidden first, then the benefit is applied and the character reloaded.
            FullyUpgradeFor30Min();
        }
    }

    /// <summary>
    /// Writes the running benefit to PlayerPrefs (flag, start time in ticks, character and its
    /// powerup count) before Upgrade30MinBenefits runs, so the saved count is the one from before
    /// the benefit. Save is forced so this state is written out at once.
    /// </summary>
    void FullyUpgradeFor30Min()
    {
        PlayerPrefs.SetInt("LIMITED_OFFER_30MIN_RUNNING", 1);//valid for 30 minutes
        PlayerPrefs.SetString("LIMITED_OFFER_30MIN_RUNNING_TIME_START", UnbiasedTime.Instance.Now().Ticks.ToString());//current time
        PlayerPrefs.SetString("LIMITED_OFFER_30MIN_CHARACTER", CharacterControl.Instance.CurrentCharacter.Type.ToString());
        PlayerPrefs.SetInt("LIMITED_OFFER_30MIN_ORIGINAL_POWERS", PowerupsController.Instance.GetPowerupsPurchasedCount(CharacterControl.Instance.CurrentCharacter.Type));
        PlayerPrefs.Save();

       

        PowerupsController.Instance.Upgrade30MinBenefits();
        // Reloads so the powerup boxes and level text show the upgraded state.
        LoadCharacter(CharacterControl.Instance.CurrentCharacter.Type);
    }

    /// <summary>
    /// After a character purchase, reloads the character so it shows as unlocked, takes a share
    /// screenshot and opens the share popup 0.5 s later.
    /// </summary>
    void HandleCharacterPurchased(GameEventArg evt)
	{
		LoadCharacter(CharacterControl.Instance.CurrentCharacter.Type);
        ShareImage.Instance.TakeNewCharShareShot(CharacterControl.Instance.CurrentCharacter.Name, CharacterControl.Instance.CurrentCharacter.StaticAvatar, false);
        TypeOfShareImageTaken = PopupShare.POPUP_SHARE_TYPE.CHARACTER_PURCHASE;
        // ShowSharePopup reads SavedScreenshotSprite and TypeOfShareImageTaken when it runs, so
        // the type must be set before this Invoke.
        Invoke("ShowSharePopup", 0.5f);
	}

    void ShowSharePopup()
    {
        PopupShare.Instance.Show(ShareImage.Instance.SavedScreenshotSprite, TypeOfShareImageTaken);
    }

	void RemoveButtonLock()
	{
		ButtonLock = false;
	}



    /// <summary>
    /// Rolls 0 to 99 once. Below 45 with an ad available, the rewarded-video offer is tried: it
    /// needs no running 30-minute benefit, no earlier showing for this character, fewer than 5
    /// powerups and at least one game this run; if shown, the method returns. Any roll below 90
    /// that did not show it falls through to the purchase offer. Rolls of 90 to 99 show nothing.
    /// </summary>
    void CheckToShowLimitedTimeOffer()
    {
        if (!WasLimitedTimeOfferShown)
        {

            int rnd = Random.Range(0, 100);
           
            //check if rewarded video available
            if (rnd < 45 && AdsController.Instance.IsAdAvailable())
            {
                //check if run
                if (!PlayerPrefs.HasKey("LIMITED_OFFER_30MIN_RUNNING") || PlayerPrefs.GetInt("LIMITED_OFFER_30MIN_RUNNING") == 0)
                {
                    //check offer not shown yet for this character
                    if ((!PlayerPrefs.HasKey("LIMITED_OFFER_30MIN_SHOWN_FOR_" + CharacterControl.Instance.CurrentCharacter.Type.ToString())
                        || PlayerPrefs.GetInt("LIMITED_OFFER_30MIN_SHOWN_FOR_" + CharacterControl.Instance.CurrentCharacter.Type.ToString()) == 0)
                        && PowerupsController.Instance.GetPowerupsPurchasedCount(CharacterControl.Instance.CurrentCharacter.Type) < 5  //no offer again if already upgraded
                        && PDSaveManager.RUNTIME_GAMES_PLAYED > 0) //no offer for first game
                    { 

                        // Marked per character and saved before showing, so this character is
                        // never offered the rewarded upgrade again, even if the video is declined.
                        PlayerPrefs.SetInt("LIMITED_OFFER_30MIN_SHOWN_FOR_" + CharacterControl.Instance.CurrentCharacter.Type.ToString(), 1);
                        PlayerPrefs.Save();
                        StartCoroutine(ShowLimitedTimeOffer());
                        return;
                    }
                }
                 
            }

            if (rnd < 90)
            {
                // Per-run cap on purchase-offer showings: 0 before any game, 1 after 1 to 5 games,
                // 2 after more than 5. Example: after 7 games with one showing already, 1 < 2, so
                // Roll decides.
                int TIMES_PRESENTED_MAX = 1;
                if(PDSaveManager.RUNTIME_GAMES_PLAYED == 0)
                {
                    TIMES_PRESENTED_MAX = 0;
                }else if(PDSaveManager.RUNTIME_GAMES_PLAYED > 5)
                {
                    TIMES_PRESENTED_MAX = 2;
                }


                // Because && short-circuits, Roll on the popup component is called only once the
                // cap check passes.
                if(PDSaveManager.RUNTIME_OFFER_IAP_PRESENTED < TIMES_PRESENTED_MAX && LimitedTimeOfferPopup_IAP.GetComponent<StoreLimitedOfferPopup_IAP>().Roll())
                {
                    StartCoroutine(ShowLimitedTimeOffer_IAP());
                    PDSaveManager.RUNTIME_OFFER_IAP_PRESENTED++;
                }
                
            }
        }
    }

	void SoundCoin()
	{
		SoundController.Instance.PlayEffect (SoundController.Instance.snd_coin, 1f, 1f);
	}

	/// <summary>
	/// Shows the new coin balance after a coin purchase.
	/// </summary>
	void HandleCoinsPurchased(GameEventArg evt)
    {
		TextCoins.text = PDSaveManager.Coins.ToString ();
    }


    /// <summary>
    /// Every button handler follows one pattern: take the lock, release it after 0.3 s, play a
    /// click, then do the real work 0.2 s later.
    /// </summary>
    public void NextCharacterLeft()
    {
        if (!ButtonLock)
        {
            ButtonLock = true;
			Invoke ("RemoveButtonLock", 0.3f);
			SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, 0.5f, 1f);
			Invoke ("NextCharacterLeftDelayed", 0.2f);
		}
	}

	/// <summary>
	/// Steps left, wrapping from the first entry to the last. The index comes from
	/// CharacterControl's current character, so paging assumes that value follows the character
	/// last loaded; a type not in the list gives -1, which wraps to the last entry.
	/// </summary>
	void NextCharacterLeftDelayed()
    {
        int index = AvailableCharacters.IndexOf(CharacterControl.Instance.CurrentCharacter.Type);
        index--;
        if(index<0)
            index = AvailableCharacters.Count-1;

        LoadCharacter(AvailableCharacters[index]);
    }

    public void NextCharacterRight()
    {
        if (!ButtonLock)
        {
            ButtonLock = true;
			Invoke ("RemoveButtonLock", 0.3f);
			SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, 0.5f, 1f);
            Invoke("NextCharacterRightDelayed", 0.2f);
        }
    }

	/// <summary>
	/// Steps right, wrapping from the last entry to the first; a type not in the list gives -1 and
	/// lands on entry 0.
	/// </summary>
	void NextCharacterRightDelayed()
	{
		int index = AvailableCharacters.IndexOf(CharacterControl.Instance.CurrentCharacter.Type);
		index++;
		if (index > AvailableCharacters.Count - 1)
			index = 0;
		
		LoadCharacter(AvailableCharacters[index]);
	}

	public void Play()
    {
        if (!ButtonLock)
        {
            ButtonLock = true;
			Invoke ("RemoveButtonLock", 0.3f);
			SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, 0.5f, 1f);
			Invoke ("PlayDelayed", 0.2f);
		}
	}

	/// <summary>
	/// Leaves the store with the character now shown, unlike GoBackDelayed.
	/// </summary>
	void PlayDelayed()
    {
        PixelDodgeManager.Instance.HideStore(CharacterControl.Instance.CurrentCharacter.Type);
    }

    public void PurchaseCharacter()
    {
        if (!ButtonLock)
        {
            ButtonLock = true;
			Invoke ("RemoveButtonLock", 0.3f);
			SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, 0.5f, 1f);
			Invoke ("PurchaseCharacterDelayed", 0.2f);
		}
	}

	/// <summary>
	/// The purchase goes through PurchaseManager by store id; this screen reacts later through the
	/// CharacterPurchased event.
	/// </summary>
	void PurchaseCharacterDelayed()
	{
		PurchaseManager.Instance.BuyProductID (PurchaseManager.Instance.GetCharacterStoreId(CharacterControl.Instance.CurrentCharacter.Type));
	}

	public void RefreshCoinsCounter()
	{
		TextCoins.text = PDSaveManager.Coins.ToString ();
	}

    /// <summary>
    /// powerupSlot is 1-based: slot 1 maps to box and powerup index 0. The method acts only when
    /// that box is Enabled; with too few coins it opens the coin store instead.
    /// </summary>
    public void PurchasePowerup(int powerupSlot)
    {
        if(PowerupBoxes[powerupSlot-1].Enabled)
		{
            PowerupsController.POWERUPS p = CharacterControl.Instance.CurrentCharacter.AvailablePowerups [powerupSlot-1];

            if (PDSaveManager.Coins >= PowerupsController.Instance.GetPowerupCost (powerupSlot)) 
			{
                // After the purchase call, the cost is looked up again for the deduction, the
                // spending total and analytics.
                PowerupsController.Instance.PurchasePowerupForCharacter(p);
				PDSaveManager.Coins -= PowerupsController.Instance.GetPowerupCost (powerupSlot);

                RefreshCoinsCounter ();

                PDSaveManager.totalExpendedInPowerups += PowerupsController.Instance.GetPowerupCost(powerupSlot);

				// Lifetime count of powerup purchases, used below to report the first three.
				if (PlayerPrefs.HasKey ("POWERUPS_PURCHASED"))
					PlayerPrefs.SetInt ("POWERUPS_PURCHASED", PlayerPrefs.GetInt ("POWERUPS_PURCHASED") + 1);
				else
					PlayerPrefs.SetInt ("POWERUPS_PURCHASED", 1);
					
				// Saves right after coins and the spending total change.
				PDSaveManager.SaveData ();
					
				RefreshPowerups ();

				// Buying slot 5 maxes a character. The loop counts characters with all 5 powerups,
				// unlocks achievements at 1 and at 5 such characters, then offers a share of the
				// upgrade.
				if (powerupSlot == 5) {
					int numMaxed = 0;

                    foreach (GameObject Character in CharacterControl.Instance.Characters)
                    {
                        if ( PowerupsController.Instance.GetPowerupsPurchasedCount(Character.GetComponent<DodgerPlayer>().Type) == 5)
                            numMaxed++;
                        
                    }

					if (numMaxed >= 1) {
						PlayServices.Instance.UnlockAchievement (PixelDodger.GPGSIds.achievement_epic_character);
                    }
					if (numMaxed >= 5) {
						PlayServices.Instance.UnlockAchievement (PixelDodger.GPGSIds.achievement_epic_party);
                    }



                    ShareImage.Instance.TakeUpgradeShareShot(CharacterControl.Instance.CurrentCharacter.Name, CharacterControl.Instance.CurrentCharacter.StaticAvatar, false);
                    TypeOfShareImageTaken = PopupShare.POPUP_SHARE_TYPE.FULL_UPGRADE;
                    Invoke("ShowSharePopup", 0.5f);
				}
				// Reports the coin spend to Tapjoy with the powerup name and its cost as the
				// value.
				Tapjoy.TrackEvent ("coins spent", "powerup purchased", p.ToString (), null, PowerupsController.Instance.GetPowerupCost (powerupSlot));

                var CustomEventData = new Dictionary<string, object>();
                CustomEventData.Add("product", "Character Powerup");
                CustomEventData.Add("amount", PowerupsController.Instance.GetPowerupCost(powerupSlot));
                CustomEventData.Add("subProduct1", CharacterControl.Instance.CurrentCharacter.Type.ToString());
                CustomEventData.Add("subProduct2", "Powerup Level " + (powerupSlot).ToString());

                Analytics.CustomEvent("coinExpended", CustomEventData);




                // Same FIRST, SECOND and THIRD scheme as store openings, keyed on the purchase
                // count just updated.
                if (PlayerPrefs.GetInt("POWERUPS_PURCHASED") <= 3)
                {

                    string eventName = "powerupPurchased_FIRST";
                    if (PlayerPrefs.GetInt("POWERUPS_PURCHASED") == 2)
                        eventName = "powerupPurchased_SECOND";
                    else if (PlayerPrefs.GetInt("POWERUPS_PURCHASED") == 3)
                        eventName = "powerupPurchased_THIRD";

                    CustomEventData = new Dictionary<string, object>();
                    CustomEventData.Add("character", CharacterControl.Instance.CurrentCharacter.Type.ToString());
                    CustomEventData.Add("powerupLevel", powerupSlot);
                    CustomEventData.Add("gamesPlayed", PDSaveManager.gamesPlayedTotal);
                    CustomEventData.Add("session", PlayerPrefs.GetInt("SESSIONS_SO_FAR"));
                    CustomEventData.Add("sessionTime", Mathf.FloorToInt(CoreServices.Instance.SessionTime));

                    Analytics.CustomEvent(eventName, CustomEventData);
                }
            }
            else
			{
				PixelDodgeManager.Instance.ShowPurchaseCoinsUI ();
			}
        }
    }

    /// <summary>
    /// Powerups unlock in order: a box gets a purchase button only if every box before it is
    /// purchased and the character is unlocked. Example: purchased, purchased, not, not means only
    /// the third box can be bought. previousPowerupPurchased starts true so the first box
    /// qualifies. PowerupBoxes needs at least as many entries as AvailablePowerups.
    /// </summary>
    void RefreshPowerups()
    {
        bool previousPowerupPurchased = true;

        for (int i = 0; i < CharacterControl.Instance.CurrentCharacter.AvailablePowerups.Length; i++)
        {

            PowerupBoxes[i].SetPowerup(CharacterControl.Instance.CurrentCharacter.AvailablePowerups[i]);
            if (PowerupsController.Instance.HasPowerup(CharacterControl.Instance.CurrentCharacter.AvailablePowerups[i]))
            {
                PowerupBoxes[i].TogglePowerupPurchaseButton(false, true);
                previousPowerupPurchased = true;
            }
            else
            {
                if (previousPowerupPurchased && CharacterControl.Instance.IsCharacterUNLocked(CharacterControl.Instance.CurrentCharacter.Type))
                    PowerupBoxes[i].TogglePowerupPurchaseButton(true, false);
                else
                    PowerupBoxes[i].TogglePowerupPurchaseButton(false, false);

                previousPowerupPurchased = false;
            }
        }

		// Level is the owned powerups plus one, so 2 powerups show level 3.
		TextLevel.text = MyboxLocaleController.Instance.Translate("level") + " " +  ( (PowerupsController.Instance.PowerupsForCurrentCharacter.Count + 1) );
    }

    public void GoBack()
    {
        if (!ButtonLock)
        {
            ButtonLock = true;
			Invoke ("RemoveButtonLock", 0.3f);
			SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, 0.5f, 1f);
			Invoke ("GoBackDelayed", 0.2f);
		}
	}

	/// <summary>
	/// Returns with the character that was current when the store opened, dropping whatever was
	/// browsed.
	/// </summary>
	void GoBackDelayed()
	{
		PixelDodgeManager.Instance.HideStore(OriginalCharacter);
	}

	/// <summary>
	/// Spawns the avatar at x = 2000 and parents it to AvatarContainer before placing it at the
	/// origin below. A locked character is shown grey with dark translucent particles and a
	/// Purchase button; an unlocked one gets the normal material, light translucent particles, a
	/// Play button, level text and a chance at an offer.
	/// </summary>
	void LoadCharacter(CharacterControl.CHARACTERS characterType)
    {
        GameObject NewAvatar = CharacterControl.Instance.InstanciateCharacterPrefab(characterType, new Vector3(2000f, 0, 0));
        NewAvatar.transform.parent = AvatarContainer;

        //check all chars benefit again
        PixelDodgeManager.Instance.Check30MinBenefitsEnded();


        //check locked
        if (!CharacterControl.Instance.IsCharacterUNLocked(characterType))
        {
            ButtonPlay.gameObject.SetActive(false);
            TextButtonPurchase.text = PurchaseManager.Instance.GetPriceTag(PurchaseManager.Instance.GetCharacterStoreId(CharacterControl.Instance.CurrentCharacter.Type));
            ButtonPurchase.gameObject.SetActive(true);


            //grayscale sprites
            SpriteRenderer[] sr = NewAvatar.GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < sr.Length; i++)
            {
                sr[i].material = GrayScaleCharacterShader;
            }
            //transparent particles
            ParticleSystem[] ps = NewAvatar.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < ps.Length; i++)
            {
                ParticleSystem.MainModule M = ps[i].main;
                M.startColor = new Color(0, 0, 0, 0.5f);
            }


            TextLevel.gameObject.SetActive(false);
            TextUnlocked.gameObject.SetActive(true);
        }
        else
        {
            //RESTORE GRAYSCALE
            SpriteRenderer[] sr = NewAvatar.GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < sr.Length; i++)
            {
                sr[i].material = MapController.Instance.NormalMaterial;

            }
            ParticleSystem[] ps = NewAvatar.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < ps.Length; i++)
            {
                ParticleSystem.MainModule M = ps[i].main;

                M.startColor = new Color(1, 1, 1, 0.5f);

            }


            ButtonPurchase.gameObject.SetActive(false);
            ButtonPlay.gameObject.SetActive(true);

            TextLevel.text = MyboxLocaleController.Instance.Translate("level") + " " + ((PowerupsController.Instance.PowerupsForCurrentCharacter.Count + 1));

            TextUnlocked.gameObject.SetActive(false);
            TextLevel.gameObject.SetActive(true);
            
            // Offers are rolled only for unlocked characters, and WasLimitedTimeOfferShown keeps
            // it to one per visit.
            CheckToShowLimitedTimeOffer();
        }


        // Runs in both branches; for a locked character no box gets a purchase button.
        RefreshPowerups();

        // Both the world and the local position are zeroed after parenting; the local one leaves
        // the avatar at the container's origin.
        NewAvatar.transform.position = Vector3.zero;
        NewAvatar.transform.localPosition = Vector3.zero;
        
        TextName.text = NewAvatar.GetComponent<DodgerPlayer>().Name;
    }

    /// <summary>
    /// Start runs once, after the first OnEnable; OnEnable does not read AvailableCharacters, but
    /// paging does.
    /// </summary>
    void Start()
    {
        if (AvailableCharacters == null || AvailableCharacters.Count == 0)
        {
            AvailableCharacters = new List<CharacterControl.CHARACTERS>();

            foreach (GameObject Character in CharacterControl.Instance.Characters)
            {
                AvailableCharacters.Add(Character.GetComponent<DodgerPlayer>().Type);
            }
        }
    }




    public void ButtonPurchaseCoins()
    {
        if (!ButtonLock)
        {
            ButtonLock = true;
            Invoke("RemoveButtonLock", 0.3f);
            SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f, 1f);
            Invoke("ButtonPurchaseCoinsDelayed", 0.2f);
        }
    }

    /// <summary>
    /// Opens the coin store through PixelDodgeManager.
    /// </summary>
    void ButtonPurchaseCoinsDelayed()
    {

        PixelDodgeManager.Instance.ShowPurchaseCoinsUI();
    }

    void Update()
    {
    }

    /// <summary>
    /// Hides the rewarded-video offer and, with a controller, gives focus back to Play or Purchase;
    /// the video reward path calls it too.
    /// </summary>
    public void CancelLimitedTimeOffer()
    {
        LimitedTimeOfferPopup.GetComponent<Animator>().SetTrigger("hide");
        if (CoreServices.Instance.HasController())
        {
            if (ButtonPlay.gameObject.activeSelf)
            {
                ButtonPlay.GetComponent<Button>().Select();
            }
            else
            {
                ButtonPurchase.GetComponent<Button>().Select();
            }
        }
    }

    public void CancelLimitedTimeOffer_IAP()
    {
        LimitedTimeOfferPopup_IAP.GetComponent<Animator>().SetTrigger("hide");
        if (CoreServices.Instance.HasController())
        {
            if (ButtonPlay.gameObject.activeSelf)
            {
                ButtonPlay.GetComponent<Button>().Select();
            }
            else
            {
                ButtonPurchase.GetComponent<Button>().Select();
            }
        }
    }

    /// <summary>
    /// Only requests the video; the reward is granted in VideoAdCompletedHandler when the
    /// completion event arrives.
    /// </summary>
    public void PlayLimitedTimeOffer()
    {
        AdsController.Instance.ShowRewardedVideo(AdsController.REWARDED_VIDEO_IDS.LIMITED_TIME_OFFER);
        Tapjoy.TrackEvent("limited time offer", "limited time offer clicked", "Upgrade character for 10 min", CharacterControl.Instance.CurrentCharacter.Type.ToString(), 1L);
    }

    /// <summary>
    /// The result arrives through the IAPOfferPurchased event, handled by IAPOfferPurchasedEvent.
    /// </summary>
    public void PurchaseLimitedTimeOffer_IAP()
    {
        PurchaseManager.Instance.BuyProductID(PurchaseManager.OFFER_IAP_1);
    }

    /// <summary>
    /// A coroutine so controller focus is set 0.1 s after the show trigger. The flag is set before
    /// the first yield, so it is already set when StartCoroutine returns.
    /// </summary>
    IEnumerator ShowLimitedTimeOffer()
    {
        LimitedOffer_RewardedVideo_Avatar.sprite = CharacterControl.Instance.CurrentCharacter.StaticAvatar;

        SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f, 1f);
        LimitedTimeOfferPopup.GetComponent<Animator>().SetTrigger("show");
        WasLimitedTimeOfferShown = true;

        yield return new WaitForSeconds(0.1f);

        if (CoreServices.Instance.HasController())
            LimitedTimeOfferPopupControllerFirstSelect.GetComponent<Button>().Select();

        Tapjoy.TrackEvent("limited time offer", "limited time offer shown", "Upgrade character for 10 min", CharacterControl.Instance.CurrentCharacter.Type.ToString(), 1L);
    }

    /// <summary>
    /// Same sequence as ShowLimitedTimeOffer for the purchase offer; the caller increments
    /// RUNTIME_OFFER_IAP_PRESENTED right after starting it.
    /// </summary>
    IEnumerator ShowLimitedTimeOffer_IAP()
    {
        SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f, 1f);
        LimitedTimeOfferPopup_IAP.GetComponent<Animator>().SetTrigger("show");
        WasLimitedTimeOfferShown = true;

        yield return new WaitForSeconds(0.1f);

        if (CoreServices.Instance.HasController())
            LimitedTimeOfferPopupControllerFirstSelect_IAP.GetComponent<Button>().Select();

        Tapjoy.TrackEvent("limited time offer", "limited time offer shown", "Purchase 3 Characters", null, 1L);
    }

    /// <summary>
    /// A completed offer purchase closes the offer popup and restores controller focus, as
    /// CancelLimitedTimeOffer_IAP does.
    /// </summary>
    void IAPOfferPurchasedEvent(GameEventArg ev)
    {
        LimitedTimeOfferPopup_IAP.GetComponent<Animator>().SetTrigger("hide");
        if (CoreServices.Instance.HasController())
        {
            if (ButtonPlay.gameObject.activeSelf)
            {
                ButtonPlay.GetComponent<Button>().Select();
            }
            else
            {
                ButtonPurchase.GetComponent<Button>().Select();
            }
        }
    }
}
