/*
 * Sells coin packs, a one-off offer and playable characters through Unity IAP, and applies each
 * completed purchase to the saved game. InitializePurchasing registers the product ids and hands
 * this object to UnityPurchasing as the listener. The store answers through OnInitialized, which
 * keeps the controller and extension provider in static fields. IsInitialized checks those fields
 * before any price lookup, purchase or restore. BuyProductID raises IsCurrentlyPurchasing before
 * starting a purchase, so ProcessPurchase, which also receives restored transactions, can count
 * only new buys for analytics. Results reach the rest of the game as named EventManager events.
 */
using System;
using System.Collections.Generic;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;

public class PurchaseManager : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Set by the first instance to wake; later instances leave it pointing at the first.
	/// </summary>
	public static PurchaseManager Instance;

	//coins
	public static string COIN_PACK_1 = "coins_pack_1";
	public static string COIN_PACK_2 = "coins_pack_2";
	public static string COIN_PACK_3 = "coins_pack_3";
	public static string COIN_PACK_4 = "coins_pack_4";
	public static string COIN_PACK_5 = "coins_pack_5";

	//offers
	public static string OFFER_IAP_1 = "offer_iap_1";

	//store
	private static IStoreController m_StoreController;
	/// <summary>
	/// Static, like the controller above, so a store initialized by an earlier instance is reused
	/// and Start skips initialization.
	/// </summary>
	private static IExtensionProvider m_StoreExtensionProvider;

	//other
	[HideInInspector]
	public bool IsCurrentlyPurchasing;

	// --- UNITY METHODS BELOW
	private void Awake(){
		if (Instance == null){
			Instance = this;
		}
	}

	// Use this for initialization
	private void Start () {
		if (m_StoreController == null) {
			InitializePurchasing();
		}
	}


	// --- PUBLIC METHODS BELOW

	public void InitializePurchasing ()
    {
		// Returns at once only after OnInitialized has stored both objects.
		if (IsInitialized()) {
			return;
		}
        
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(COIN_PACK_1, ProductType.Consumable);
		builder.AddProduct(COIN_PACK_2, ProductType.Consumable);
		builder.AddProduct(COIN_PACK_3, ProductType.Consumable);
		builder.AddProduct(COIN_PACK_4, ProductType.Consumable);
		builder.AddProduct(COIN_PACK_5, ProductType.Consumable);

		builder.AddProduct(OFFER_IAP_1, ProductType.Consumable);

		// Every character with a store id is registered as non-consumable, except BEAR and JERI.
		// JERI has an id below but is not offered here, and BEAR maps to no id.
		foreach (CharacterControl.CHARACTERS item in Enum.GetValues (typeof(CharacterControl.CHARACTERS))) {
			if (item != CharacterControl.CHARACTERS.BEAR && item != CharacterControl.CHARACTERS.JERI) {
				string sId = GetCharacterStoreId(item);
				if (sId != string.Empty) {
					builder.AddProduct(sId, ProductType.NonConsumable);
				}
			}
		}

		// Asynchronous: the store later calls OnInitialized or OnInitializeFailed, and prices and
		// purchases stay unavailable until then.
		UnityPurchasing.Initialize(this, builder);
	}
	
	private bool IsInitialized()
    {
		return ((m_StoreController != null) && (m_StoreExtensionProvider != null));
    }

	public string GetPriceTag (string productId) {
		if (IsInitialized ()) {
			// Falls back to the translated word "buy" in three cases: the store is not ready, the
			// id is unknown, or the localized price is empty. A button then shows a label instead
			// of a price.
			if (m_StoreController.products.WithID (productId) != null) {
				if (m_StoreController.products.WithID (productId).metadata.localizedPriceString != string.Empty) {
					return m_StoreController.products.WithID (productId).metadata.localizedPriceString;
				} else {
					Debug.Log ("STORE NO PRODUCT ID DATA: " + productId);
					return MyboxLocaleController.Instance.Translate ("buy");
				}
			} else {
				Debug.Log ("STORE NO PRODUCT ID: " + productId);
				return MyboxLocaleController.Instance.Translate ("buy");
			}
		}
		Debug.Log ("STORE NOT INITIALIZED");
		return MyboxLocaleController.Instance.Translate ("buy");
	}

    public void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            // InitiatePurchase answers later, through ProcessPurchase on success or
            // OnPurchaseFailed otherwise. A product that is unknown or not purchasable is only
            // logged.
            var product = m_StoreController.products.WithID(productId);
            if (product != null && product.availableToPurchase)
            {

                Debug.Log(string.Format("PURCHASE Purchasing product asychronously: '{0}'", product.definition.id));

				IsCurrentlyPurchasing = true;
				//Google automatically restore purchases, sometimes non-consumable purchases are ignored
				//setting this to true allow us to decide if builds invoking ProcessPurchase are
				//from Purchasing new items or Restoring previous purchases
				
				m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("PURCHASE BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("PURCHASE BuyProductID FAIL. Not initialized.");
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("PURCHASE RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Only iOS and macOS players run an explicit restore here; other platforms only log.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("PURCHASE RestorePurchases started ...");

			// Cleared so that products replayed by the restore reach ProcessPurchase without being
			// counted as new purchases in the analytics block.
			IsCurrentlyPurchasing = false;

			// Fetch the Apple store-specific subsystem, and call RestoreTransactions.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions((result) => {
				// The first phase of restoration. If no more responses are received on ProcessPurchase then 
				// no purchases are available to be restored.
				Debug.Log("PURCHASE RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
				// Raised whatever the result once the store reports the restore pass; the restored
				// items themselves arrive separately through ProcessPurchase.
				EventManager.TriggerEvent("RestorePurchases", new GameEventArg());
			});
        } else {
            Debug.Log("PURCHASE RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

	// --- IStoreListener METHODS BELOW

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("PURCHASE OnInitialized: PASS");
        // Storing both objects is what makes IsInitialized true. From then on, listeners of
        // PurchaseManagerInitialized can ask for prices.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

		EventManager.TriggerEvent("PurchaseManagerInitialized", new GameEventArg());
    }

	public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Failure is only logged. The fields stay null, so later purchase calls log "not
        // initialized" and GetPriceTag returns the fallback label.
        Debug.Log("PURCHASE OnInitializeFailed InitializationFailureReason:" + error);
    }

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
		// A consumable product has been purchased by this user.
		string sFirstTimeAnalyticsTriggerId = string.Empty;

		// Coin packs credit the amount to both the spendable balance and the lifetime total before
		// saving; for example, coins_pack_3 adds 2500 to each.
		if (args.purchasedProduct.definition.id == COIN_PACK_1 || 
			args.purchasedProduct.definition.id == COIN_PACK_2 ||
			args.purchasedProduct.definition.id == COIN_PACK_3 ||
			args.purchasedProduct.definition.id == COIN_PACK_4 ||
			args.purchasedProduct.definition.id == COIN_PACK_5)
		{
			sFirstTimeAnalyticsTriggerId = args.purchasedProduct.definition.id;
			Debug.Log(string.Format("PURCHASE ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

			//adding coins value
			int amount = 0;
			if (args.purchasedProduct.definition.id == COIN_PACK_1.ToString()) {
				amount = 250;
			} else if(args.purchasedProduct.definition.id == COIN_PACK_2.ToString()) {
				amount = 1000;
			} else if(args.purchasedProduct.definition.id == COIN_PACK_3.ToString()) {
				amount = 2500;
			}else if(args.purchasedProduct.definition.id == COIN_PACK_4.ToString()) {
				amount = 6000;
			}else if(args.purchasedProduct.definition.id == COIN_PACK_5.ToString()) {
				amount = 15000;
			}
			PDSaveManager.Coins += amount;
			PDSaveManager.totalCoinsPurchased += amount;
			EventManager.TriggerEvent ("PDCoinReceived", new PDGameCoinEvent () {
				amount = amount,
				source = "PURCHASE"
			});

			PDSaveManager.SaveData ();
			EventManager.TriggerEvent("CoinsPurchased", new GameEventArg ());

			Tapjoy.TrackEvent("purchase", "coin pack purchased", args.purchasedProduct.definition.id, null, "total coins purchased", PDSaveManager.totalCoinsPurchased, null, 0, null, 0);
		}
		else if(args.purchasedProduct.definition.id == OFFER_IAP_1)
		{
			// The offer grants nothing here; whatever it gives is left to the listeners of
			// IAPOfferPurchased.
			sFirstTimeAnalyticsTriggerId = args.purchasedProduct.definition.id;
			EventManager.TriggerEvent("IAPOfferPurchased", new GameEventArg());
			Tapjoy.TrackEvent("purchase", "offer IAP purchased", args.purchasedProduct.definition.id, null, 0);
		}
		else
		{
			// Any other id is matched against the character store ids. A match unlocks that
			// character and is recorded for analytics as CHARACTER.
			CharacterControl.CHARACTERS charToUnlock = IsProductIdValidCharacter(args.purchasedProduct.definition.id);
			if (charToUnlock != CharacterControl.CHARACTERS.UNDEFINED) {
				sFirstTimeAnalyticsTriggerId = "CHARACTER";
				CharacterControl.Instance.UnlockCharacter (charToUnlock);
				EventManager.TriggerEvent ("CharacterPurchased", new GameEventArg ());

				Tapjoy.TrackEvent("purchase", "character purchased", args.purchasedProduct.definition.id, null, 0);
			} else {
				// Unknown ids still fall through to the Complete result below, so the store treats
				// them as finished.
				EventManager.TriggerEvent("PurchaseFailed", new GameEventArg());
				Debug.Log(string.Format("PURCHASE ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
			}
		}

		// Only new buys started by BuyProductID and recognized above are counted. The saved
		// IAPS_PURCHASED counter is raised first and then picks the event: a count going from 1 to
		// 2 sends iapPurchased_SECOND. Counts past 3 are still stored but send nothing.
		if (IsCurrentlyPurchasing && sFirstTimeAnalyticsTriggerId != string.Empty) {
			if (PlayerPrefs.HasKey ("IAPS_PURCHASED")) {
				PlayerPrefs.SetInt ("IAPS_PURCHASED", (PlayerPrefs.GetInt ("IAPS_PURCHASED") + 1));
			} else {
				PlayerPrefs.SetInt ("IAPS_PURCHASED", 1);
			}
			if (PlayerPrefs.GetInt ("IAPS_PURCHASED") <= 3) {
				string sEventName = "iapPurchased_FIRST";
				if (PlayerPrefs.GetInt ("IAPS_PURCHASED") == 2) {
					sEventName = "iapPurchased_SECOND";
				} else if (PlayerPrefs.GetInt ("IAPS_PURCHASED") == 3) {
					sEventName = "iapPurchased_THIRD";
				}

				Analytics.CustomEvent(sEventName,
					new Dictionary<string, object>
					{
						{ "productId", sFirstTimeAnalyticsTriggerId },
						{ "gamesPlayed", PDSaveManager.gamesPlayedTotal },
						{"session", PlayerPrefs.GetInt("SESSIONS_SO_FAR")},
						{"sessionTime", Mathf.FloorToInt(CoreServices.Instance.SessionTime)}
					});
			}
		}

		// Reset on every outcome, so the next restored or replayed transaction is not taken as a
		// new buy. Complete tells Unity IAP the purchase is finished, so it is not delivered
		// again.
		IsCurrentlyPurchasing = false;
		return PurchaseProcessingResult.Complete;
    }

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
        // Clears the flag so a later restored transaction is not counted as a new buy. The log
        // shows the store-specific id rather than the product id.
        IsCurrentlyPurchasing = false;
        EventManager.TriggerEvent("PurchaseFailed", new GameEventArg());
        Debug.Log(string.Format("PURCHASE OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
	
	/// <summary>
	/// Maps a character to its store product id. BEAR, UNDEFINED and any character not listed get
	/// an empty string, meaning the character is not sold in the store.
	/// </summary>
	public string GetCharacterStoreId(CharacterControl.CHARACTERS characterType) {
		switch (characterType) {

		// Characters:
		
		case CharacterControl.CHARACTERS.BOMB:
			return "char_bomb";
		case CharacterControl.CHARACTERS.CAT:
			return "char_cat";
		case CharacterControl.CHARACTERS.COW:
			return "char_cow";
		case CharacterControl.CHARACTERS.FAIRY:
			return "char_fairy";
		case CharacterControl.CHARACTERS.JERI:
			return "char_jeri";
		case CharacterControl.CHARACTERS.JERRY:
			return "char_jerry";
		case CharacterControl.CHARACTERS.LINK:
			return "char_link";
		case CharacterControl.CHARACTERS.NINJA:
			return "char_ninja";
		case CharacterControl.CHARACTERS.RAPTOR:
			return "char_raptor";
		case CharacterControl.CHARACTERS.TERMINATOR:
			return "char_terminator";
		case CharacterControl.CHARACTERS.WIZARD:
			return "char_wizard";
		case CharacterControl.CHARACTERS.ZOMBIE:
			return "char_zombie";


		// Characters Halloween:
		case CharacterControl.CHARACTERS.FANTASMA:
			return "char_halloween_ghost";
		case CharacterControl.CHARACTERS.JERRYHALLOWEEN:
			return "char_halloween_jerry";
		case CharacterControl.CHARACTERS.JERYHALLOWEEN:
			return "char_halloween_jeri";
		case CharacterControl.CHARACTERS.LOBO:
			return "char_halloween_wolf";
		case CharacterControl.CHARACTERS.MAMMOTH:
			return "char_halloween_mammoth";
		case CharacterControl.CHARACTERS.VAMPIRO:
			return "char_halloween_vampiro";

		// Characters Chinese New Year:
		case CharacterControl.CHARACTERS.CHINA:
			return "char_china_meilin";
		case CharacterControl.CHARACTERS.DRAGON:
			return "char_china_dragon";
		case CharacterControl.CHARACTERS.DRAGONBEBE:
			return "char_china_babydragon";
		case CharacterControl.CHARACTERS.PANDA:
			return "char_china_panda";
		case CharacterControl.CHARACTERS.REYMONO:
			return "char_china_monkeyking";
		case CharacterControl.CHARACTERS.ROOSTER:
			return "char_china_rooster";           

        // Characters Update 06-2017
        case CharacterControl.CHARACTERS.EAGLE:
            return "char_update062017_eagle";
        case CharacterControl.CHARACTERS.ALIEN:
            return "char_update062017_alien";
        case CharacterControl.CHARACTERS.AMERICANFOOTBALL:
            return "char_update062017_amfootball";
        case CharacterControl.CHARACTERS.ASTRONAUT:
            return "char_update062017_astronaut";
        case CharacterControl.CHARACTERS.BASKET:
            return "char_update062017_basket";
        case CharacterControl.CHARACTERS.GENTLEMAN:
            return "char_update062017_gentleman";
        case CharacterControl.CHARACTERS.FOOTBALL:
            return "char_update062017_football";
        case CharacterControl.CHARACTERS.LADYRED:
            return "char_update062017_ladyred";
        case CharacterControl.CHARACTERS.COWBOY:
            return "char_update062017_cowboy";
        case CharacterControl.CHARACTERS.VIKING:
            return "char_update062017_viking";

		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Reverse lookup that scans every enum value through GetCharacterStoreId and returns the first
	/// match, or UNDEFINED when there is none. An empty productId matches the first value that has
	/// no store id.
	/// </summary>
	public CharacterControl.CHARACTERS IsProductIdValidCharacter(string productId) {

		foreach (CharacterControl.CHARACTERS item in Enum.GetValues (typeof(CharacterControl.CHARACTERS))) {
			if (GetCharacterStoreId (item) == productId) {
				return item;
			}
		}
		return CharacterControl.CHARACTERS.UNDEFINED;
	}
}
