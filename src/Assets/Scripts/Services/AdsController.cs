/*
 * Wraps the rewarded-video and offerwall ad SDKs for the whole app: one instance survives scene
 * loads, polls ad readiness, shows rewarded videos, reports their outcome and credits offerwall
 * currency. Results reach the game only through EventManager events, so callers pass a
 * REWARDED_VIDEO_IDS value and listen for VideoAdCompleted to grant the reward.
 */
using TapjoyUnity;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsController : MonoBehaviour
{
	public enum REWARDED_VIDEO_IDS { CONTINUE, EARN_COINS, DUPLICATE_EARN_COINS, LIMITED_TIME_OFFER }

	private const string UNITY_ADS_GAME_ID = "pixeldodgers";
	private const string REWARDED_PLACEMENT = "rewardedVideo";
	private const string OFFERWALL_PLACEMENT = "offerwall";

	public static AdsController Instance;

	private bool wasAdAvailable;

	/// <summary>
	/// A second copy returns before it initializes or subscribes, so currency is credited by one
	/// handler only.
	/// </summary>
	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		else
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		Advertisement.Initialize(UNITY_ADS_GAME_ID);
		Tapjoy.OnEarnedCurrency += HandleEarnedCurrency;
	}

	void OnDestroy()
	{
		// Also runs for destroyed duplicates; removing a handler that was never added does
		// nothing.
		Tapjoy.OnEarnedCurrency -= HandleEarnedCurrency;
	}

	void Update()
	{
		bool available = IsAdAvailable();
		// Raises VideoLoaded only on the frame readiness turns from false to true, not on every
		// ready frame.
		if (available && !wasAdAvailable)
		{
			EventManager.TriggerEvent("VideoLoaded", new GameEventArg());
		}
		wasAdAvailable = available;
	}

	public bool IsAdAvailable()
	{
		return Advertisement.IsReady(REWARDED_PLACEMENT);
	}

	public void ShowRewardedVideo(REWARDED_VIDEO_IDS id)
	{
		Advertisement.Show(REWARDED_PLACEMENT, new ShowOptions { resultCallback = result => HandleVideoResult(id, result) });
	}

	private void HandleVideoResult(REWARDED_VIDEO_IDS id, ShowResult result)
	{
		// Counters change only for a finished video; the event below goes out for every result,
		// with success telling listeners whether to reward.
		if (result == ShowResult.Finished)
		{
			EventTracker.VideosPlayedTotal++;
			if (id == REWARDED_VIDEO_IDS.EARN_COINS)
			{
				EventTracker.VideosPlayedForCoins++;
			}
			else if (id == REWARDED_VIDEO_IDS.DUPLICATE_EARN_COINS)
			{
				EventTracker.VideosPlayedForDoubleCoinFreeGift++;
			}
			EventTracker.Save();
		}

		EventManager.TriggerEvent("VideoAdCompleted", new PDVideoAdEvent { success = result == ShowResult.Finished, eventCall = id.ToString() });
	}

	public void ShowTapjoyOfferwall()
	{
		TJPlacement offerwall = TJPlacement.CreatePlacement(OFFERWALL_PLACEMENT);
		offerwall.RequestContent();
		offerwall.ShowContent();
	}

	private void HandleEarnedCurrency(string currencyName, int amount)
	{
		PDSaveManager.Coins += amount;
		// Coins are saved at once so the credit is not lost if the app quits.
		PDSaveManager.SaveData();
		EventManager.TriggerEvent("CoinsWonOfferwall", new PDGameCoinEvent { amount = amount, source = "OFFERWALL" });
	}
}
