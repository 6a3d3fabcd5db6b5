/*
 * Runs the gumball-machine prize screen: the player spends Cost coins, the lever animation plays,
 * a ball appears, and a random character is revealed and unlocked if it is new. Opening goes
 * through OpenPrize or OpenPrizeFromGumballMachine into OpenPrizeDelayed, which charges the coins
 * and schedules ThrowRandomBall; ShowJumpingBall and ShowPrizedCharacter are public steps not
 * called in this class, and ShowPrizedCharacter runs ShowChar to pick and award the character. The
 * flags WasOpened, usedGumballMachine and isWorking gate repeat purchases. OnEnable and Reset
 * restore the machine view, and UpdatePurchaseButton decides whether another purchase is offered.
 * Leaving goes through StartWithPlayer or Exit, each 0.2 s after a click sound.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class WinAPrizeUI : MonoBehaviour
{
	private enum BALL_COLOR
	{
		BLUE,
		GREEN,
		FUCCIA,
		YELLOW
	}

	public Transform PrizedAvatarContainer;

	public GameObject playBtn;

	public GameObject openBtn;

	public GameObject shareBtn;

	public GameObject Maquinola;

	public Animator AnimPalanca;

	public Transform Ball4;

	public Transform Ball4Open;

	public Text NewText;

	public Text CharNameText;

	public Text coinText;

	public Text maquinolaCostText;

	/// <summary>
	/// Character shown on the prize screen and used for sharing; Reset sets it to the current
	/// character and ShowChar replaces it with the prize.
	/// </summary>
	private DodgerPlayer unlockedCharacter;

	public Transform WinWhiteScreen;

	public Transform WinScreen;

	private BALL_COLOR CurrentBallColor;

	/// <summary>
	/// While true, Update lowers the alpha of every image in MaquinolaImageParts on each frame.
	/// </summary>
	private bool IsMaquinolaFadingOut;

	public Image[] MaquinolaImageParts;

	public Transform BgPrize;

	public Transform Veil;

	/// <summary>
	/// Blocks a second open while one is pending; OpenPrizeDelayed clears it again once the coins
	/// are charged or refused.
	/// </summary>
	private bool WasOpened;

	public Transform BtnBack;

	public Image ShareImagePhoto;

	/// <summary>
	/// Coins charged per use; starts at FROM_BANNER_COST (100) unless it is set otherwise on the
	/// instance.
	/// </summary>
	public int Cost = FROM_BANNER_COST;

	public const int FROM_BANNER_COST = 100;

	public const int FROM_STORE_COST = 500;

	public bool FromGameOverBanner;

	/// <summary>
	/// Purchases made since the last OnEnable; on the banner path, one purchase is enough to hide
	/// the open button.
	/// </summary>
	private int usesSinceEnabled;

	/// <summary>
	/// True from the coin charge until ShowPrizedCharacter, so openBtn stays hidden while the
	/// machine runs.
	/// </summary>
	private bool isWorking;

	/// <summary>
	/// False when ShowChar has just unlocked a new character, true when the prize was already
	/// owned; StartWithPlayerDelayed uses it to choose which character to select.
	/// </summary>
	private bool alreadyHasPrizedCharacter;

	/// <summary>
	/// Character in use when the screen was enabled; the banner path returns to it when the prize
	/// was a duplicate.
	/// </summary>
	private CharacterControl.CHARACTERS originalCharacter;

	/// <summary>
	/// Set by any open attempt; blocks OpenPrizeFromGumballMachine until the screen is disabled or
	/// a purchase is refused for lack of coins.
	/// </summary>
	public bool usedGumballMachine;

	private void OnDisable()
	{
		EventManager.StopListening("CoinsPurchased", HandleCoinsPurchased);
		EventManager.StopListening("CoinsWonOfferwall", HandleCoinsWonOfferwallWon);
		usedGumballMachine = false;
	}

	private void HandleCoinsPurchased(GameEventArg evt)
	{
		coinText.text = PDSaveManager.Coins.ToString();
	}

	private void OnEnable()
	{
		originalCharacter = CharacterControl.Instance.CurrentCharacter.Type;
		EventManager.StartListening("CoinsWonOfferwall", HandleCoinsWonOfferwallWon);
		EventManager.StartListening("CoinsPurchased", HandleCoinsPurchased);
		usesSinceEnabled = 0;
		Reset();
	}

	private void Start()
	{
		coinText.text = PDSaveManager.Coins.ToString();
	}

	private void Update()
	{
		// Alpha drops 0.2 per frame, so a fade from full opacity takes about five frames; only the
		// first image is checked to stop the fade.
		if (IsMaquinolaFadingOut)
		{
			foreach (Image image in MaquinolaImageParts)
			{
				Color color = image.color;
				image.color = new Color(color.r, color.g, color.b, color.a - 0.2f);
			}
			if (((Graphic)MaquinolaImageParts[0]).color.a <= 0f)
			{
				IsMaquinolaFadingOut = false;
			}
		}
	}

	/// <summary>
	/// Restores the machine view: hides the prize, ball, win screens and labels, shows the machine,
	/// veil and back button, and returns every machine image to full alpha so an earlier fade is
	/// undone.
	/// </summary>
	private void Reset()
	{
		unlockedCharacter = CharacterControl.Instance.CurrentCharacter;
		PrizedAvatarContainer.gameObject.SetActive(false);
		AnimPalanca.enabled = false;
		alreadyHasPrizedCharacter = false;
		Ball4.gameObject.SetActive(false);
		Maquinola.SetActive(true);
		playBtn.SetActive(false);
		WinWhiteScreen.gameObject.SetActive(false);
		WinScreen.gameObject.SetActive(false);
		BgPrize.gameObject.SetActive(false);
		Veil.gameObject.SetActive(true);
		WasOpened = false;
		BtnBack.gameObject.SetActive(true);
		// When isWorking is already true (the OpenPrizeDelayed path), this hides openBtn;
		// otherwise it applies the normal button rules.
		UpdatePurchaseButton();
		shareBtn.SetActive(false);
		NewText.gameObject.SetActive(false);
		CharNameText.gameObject.SetActive(false);
		coinText.text = PDSaveManager.Coins.ToString();
		IsMaquinolaFadingOut = false;
		foreach (Image image in MaquinolaImageParts)
		{
			Color color = image.color;
			image.color = new Color(color.r, color.g, color.b, 1f);
		}
	}

	/// <summary>
	/// Starts at most one purchase per pending open; with delayed set, the click sound plays now
	/// and the coins are charged 0.2 s later through Invoke.
	/// </summary>
	public void OpenPrize(bool delayed = false)
	{
		if (!WasOpened)
		{
			usedGumballMachine = true;
			WasOpened = true;
			if (delayed)
			{
				Invoke("OpenPrizeDelayed", 0.2f);
				SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f, 1f);
			}
			else
			{
				OpenPrizeDelayed();
			}
		}
	}

	/// <summary>
	/// Same as OpenPrize, but also refused while usedGumballMachine is set, so it works once per
	/// enable unless a purchase fails for lack of coins.
	/// </summary>
	public void OpenPrizeFromGumballMachine(bool delayed = false)
	{
		if (!WasOpened && !usedGumballMachine)
		{
			usedGumballMachine = true;
			WasOpened = true;
			if (delayed)
			{
				Invoke("OpenPrizeDelayed", 0.2f);
				SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f, 1f);
			}
			else
			{
				OpenPrizeDelayed();
			}
		}
	}

	/// <summary>
	/// Charges Cost and starts the machine, or opens the coin store when coins are short. Example:
	/// with Cost 100 and 250 coins, 150 remain, usesSinceEnabled becomes 1 and ThrowRandomBall runs
	/// 2 s later; with 80 coins nothing is charged and both flags are cleared so the player can try
	/// again.
	/// </summary>
	private void OpenPrizeDelayed()
	{
		if (PDSaveManager.Coins >= Cost)
		{
			// Set before UpdatePurchaseButton and Reset so both keep openBtn hidden during the
			// run.
			isWorking = true;
			PDSaveManager.totalExpendedInGumballMachine += Cost;
			PDSaveManager.Coins -= Cost;
			coinText.text = PDSaveManager.Coins.ToString();
			usesSinceEnabled++;
			PDSaveManager.winAPrizeTimesUsedTotal++;
			UpdatePurchaseButton();
			// The machine is inactive only after ShowPrizedCharacter, so a repeat purchase first
			// brings the machine view back.
			if (!Maquinola.activeSelf)
			{
				Reset();
			}
			BtnBack.gameObject.SetActive(false);
			// Cleared so later OpenPrize calls are accepted; isWorking still keeps the button
			// hidden meanwhile.
			WasOpened = false;
			AnimPalanca.enabled = true;
			Invoke("ThrowRandomBall", 2f);
			TapjoyUnity.Tapjoy.TrackEvent("coins spent", "gumball machine", Cost);
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("product", "Gumball Machine");
			dictionary.Add("amount", Cost);
			// Records whether the screen was reached from the game-over banner or from the
			// character store.
			dictionary.Add("subProduct1", FromGameOverBanner ? "BANNER" : "CHARACTER_STORE");
			Analytics.CustomEvent("coinExpended", dictionary);
		}
		else
		{
			PixelDodgeManager.Instance.ShowPurchaseCoinsUI();
			WasOpened = false;
			usedGumballMachine = false;
		}
	}

	private void ThrowRandomBall()
	{
		// Stops the lever animation that OpenPrizeDelayed started.
		AnimPalanca.enabled = false;
		switch (4)
		{
		case 1:
			CurrentBallColor = BALL_COLOR.BLUE;
			break;
		case 2:
			CurrentBallColor = BALL_COLOR.GREEN;
			break;
		case 3:
			CurrentBallColor = BALL_COLOR.FUCCIA;
			break;
		default:
			Ball4.gameObject.SetActive(true);
			CurrentBallColor = BALL_COLOR.YELLOW;
			break;
		}
	}

	public void ShowJumpingBall()
	{
		// Starts the machine fade handled in Update, then triggers the explode animation on the
		// opened ball.
		IsMaquinolaFadingOut = true;
		Ball4Open.GetComponent<Animator>().SetTrigger("explode");
	}

	/// <summary>
	/// Hides openBtn while a run is in progress. Otherwise it shows the cost and offers another
	/// purchase, except on the banner path after one use, where the back button gets controller
	/// focus instead.
	/// </summary>
	private void UpdatePurchaseButton()
	{
		if (isWorking)
		{
			openBtn.SetActive(false);
		}
		else
		{
			maquinolaCostText.text = Cost.ToString();
			if (FromGameOverBanner && usesSinceEnabled > 0)
			{
				openBtn.SetActive(false);
				if (CoreServices.Instance.HasController())
				{
					BtnBack.GetComponent<Button>().Select();
				}
			}
			else
			{
				openBtn.SetActive(true);
				if (CoreServices.Instance.HasController())
				{
					openBtn.GetComponent<Button>().Select();
				}
			}
		}
	}

	public void SharePrize()
	{
		SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f, 1f);
		Invoke("SharePrizeDelayed", 0.2f);
	}

	private void SharePrizeDelayed()
	{
		ShareImage.Instance.TakeNewCharShareShot(unlockedCharacter.Name, unlockedCharacter.StaticAvatar, true);
	}

	public void StartWithPlayer()
	{
		SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f, 1f);
		Invoke("StartWithPlayerDelayed", 0.2f);
	}

	private void StartWithPlayerDelayed()
	{
		// The banner path stores the character for the next run and restarts the game; the store
		// path closes the prize screen and selects the prize if it is new, else the store's
		// original character.
		if (FromGameOverBanner)
		{
			if (!alreadyHasPrizedCharacter)
			{
				PDSaveManager.LastPlayer = unlockedCharacter.Type;
			}
			else
			{
				PDSaveManager.LastPlayer = originalCharacter;
			}
			EndlessDodge.Instance.RestartGame();
		}
		else if (!alreadyHasPrizedCharacter)
		{
			PixelDodgeManager.Instance.HideWinPrize(false, unlockedCharacter.Type);
		}
		else
		{
			PixelDodgeManager.Instance.HideWinPrize(false, PixelDodgeManager.Instance.StoreUI.OriginalCharacter);
		}
	}

	/// <summary>
	/// Ends a run: swaps the machine for the win screens, awards a character through ShowChar, then
	/// clears isWorking so UpdatePurchaseButton can offer another purchase.
	/// </summary>
	public void ShowPrizedCharacter()
	{
		BtnBack.gameObject.SetActive(true);
		Maquinola.SetActive(false);
		WinWhiteScreen.gameObject.SetActive(true);
		WinScreen.gameObject.SetActive(true);
		BgPrize.gameObject.SetActive(true);
		ShowChar();
		Veil.gameObject.SetActive(false);
		isWorking = false;
		UpdatePurchaseButton();
	}

	public void Exit()
	{
		SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f, 1f);
		Invoke("ExitDelayed", 0.2f);
	}

	private void ExitDelayed()
	{
		// Passes whether the screen came from the banner, along with the store's original
		// character.
		PixelDodgeManager.Instance.HideWinPrize(FromGameOverBanner, PixelDodgeManager.Instance.StoreUI.OriginalCharacter);
	}

	/// <summary>
	/// Refreshes the coin label and plays one coin sound per coin won, capped at 10, spaced 0.1 s
	/// apart: the delays are (i + 0.1) / 10, so 25 coins give ten sounds from 0.01 s to 0.91 s.
	/// </summary>
	private void HandleCoinsWonOfferwallWon(GameEventArg evt)
	{
		PDGameCoinEvent coinEvent = evt as PDGameCoinEvent;
		coinText.text = PDSaveManager.Coins.ToString();
		for (int i = 0; i < ((coinEvent.amount <= 10) ? coinEvent.amount : 10); i++)
		{
			Invoke("SoundCoin", (i + 0.1f) / 10f);
		}
	}

	private void SoundCoin()
	{
		SoundController.Instance.PlayEffect(SoundController.Instance.snd_coin, 1f, 1f);
	}

	/// <summary>
	/// Draws random characters until one passes the filters. DRAGON, LADYRED, GENTLEMAN and
	/// AMERICANFOOTBALL are rejected every time. While prizedUnlocked is below 2, only locked
	/// characters pass; at exactly 2, only characters already unlocked pass; above 2, any remaining
	/// one passes. Example: on the third prize (prizedUnlocked 2) the result is a character already
	/// owned, shown as try again.
	/// </summary>
	private void ShowChar()
	{
		int characterIndex = -1;
		DodgerPlayer dodgerPlayer = null;
		while (characterIndex < 0)
		{
			characterIndex = UnityEngine.Random.Range(0, CharacterControl.Instance.Characters.Length);
			dodgerPlayer = CharacterControl.Instance.Characters[characterIndex].GetComponent<DodgerPlayer>();
			if (dodgerPlayer.Type == CharacterControl.CHARACTERS.DRAGON || dodgerPlayer.Type == CharacterControl.CHARACTERS.LADYRED || dodgerPlayer.Type == CharacterControl.CHARACTERS.GENTLEMAN || dodgerPlayer.Type == CharacterControl.CHARACTERS.AMERICANFOOTBALL)
			{
				characterIndex = -1;
			}
			if (PDSaveManager.prizedUnlocked < 2 && CharacterControl.Instance.IsCharacterUNLocked(dodgerPlayer.Type))
			{
				characterIndex = -1;
			}
			else if (PDSaveManager.prizedUnlocked == 2 && !CharacterControl.Instance.IsCharacterUNLocked(dodgerPlayer.Type))
			{
				characterIndex = -1;
			}
		}
		unlockedCharacter = dodgerPlayer;
		PDSaveManager.prizedUnlocked++;
		// Treated as a duplicate until the branch below unlocks a new character.
		alreadyHasPrizedCharacter = true;
		if (!CharacterControl.Instance.IsCharacterUNLocked(dodgerPlayer.Type))
		{
			CharacterControl.Instance.UnlockCharacter(dodgerPlayer.Type);
			NewText.text = MyboxLocaleController.Instance.Translate("new character!");
			NewText.gameObject.SetActive(true);
			CharNameText.text = dodgerPlayer.Name;
			CharNameText.gameObject.SetActive(true);
			PDSaveManager.charactersAwarded++;
			alreadyHasPrizedCharacter = false;
			shareBtn.SetActive(true);
			CharacterControl.Instance.CheckUnlockedCharacterAchievement();
		}
		else
		{
			NewText.text = MyboxLocaleController.Instance.Translate("try again");
			NewText.gameObject.SetActive(true);
			shareBtn.SetActive(false);
		}
		// Spawned off to the side at x 2000, then parented to the container and moved to its local
		// origin.
		GameObject prizedAvatar = CharacterControl.Instance.InstanciateCharacterPrefab(dodgerPlayer.Type, new Vector3(2000f, 0f, 0f));
		prizedAvatar.transform.parent = PrizedAvatarContainer;
		PrizedAvatarContainer.gameObject.SetActive(true);
		prizedAvatar.transform.position = Vector3.zero;
		prizedAvatar.transform.localPosition = Vector3.zero;
		SetupShareImage(CharacterControl.Instance.CurrentCharacter);
		playBtn.SetActive(true);
		PDSaveManager.SaveData();
		SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_gift_reward, 1f, 1f);
		TapjoyUnity.Tapjoy.TrackEvent("prize", "character prize", alreadyHasPrizedCharacter ? "already has" : "is new", null, "characters prized total", PDSaveManager.prizedUnlocked, "new characters prized", PDSaveManager.charactersAwarded, null, 0L);
		// Sends analytics for the first three awarded characters: charactersAwarded 0 or 1 reports
		// FIRST, 2 reports SECOND and 3 reports THIRD. The count grows only on new unlocks, so a
		// duplicate prize reports the same event as the last new one.
		if (PDSaveManager.charactersAwarded <= 3)
		{
			string eventType = "gumballMachineUsed_FIRST";
			if (PDSaveManager.charactersAwarded == 2)
			{
				eventType = "gumballMachineUsed_SECOND";
			}
			else if (PDSaveManager.charactersAwarded == 3)
			{
				eventType = "gumballMachineUsed_THIRD";
			}
			Analytics.CustomEvent(eventType, new Dictionary<string, object>
			{
				{
					"source",
					FromGameOverBanner ? "BANNER" : "CHARACTER_STORE"
				},
				{
					"gamesPlayed",
					PDSaveManager.gamesPlayedTotal
				},
				{
					"session",
					PlayerPrefs.GetInt("SESSIONS_SO_FAR")
				},
				{
					"sessionTime",
					Mathf.FloorToInt(CoreServices.Instance.SessionTime)
				}
			});
		}
	}

	private void SetupShareImage(DodgerPlayer character)
	{
		// Asks ShareImage for a shot, then reads its saved sprite 0.2 s later in
		// PutImageInPhotoAfterSave.
		ShareImage.Instance.TakeNewCharShareShot(character.Name, character.StaticAvatar, false);
		Invoke("PutImageInPhotoAfterSave", 0.2f);
	}

	private void PutImageInPhotoAfterSave()
	{
		ShareImagePhoto.sprite = ShareImage.Instance.SavedScreenshotSprite;
	}
}
