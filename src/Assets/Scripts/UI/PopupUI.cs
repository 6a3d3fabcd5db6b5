/*
 * A singleton popup that shows one tutorial page or map-unlocked message at a time. ShowMessage
 * records currentMessage, plays the "show" animation and sound, and activates the matching panel.
 * Continue plays a click and, 0.2s later, ContinueDelayed either moves the swipe tutorial on to
 * its next page or hides the panel. Closing animates out, usually calls
 * EndlessDodge.OnTutorialContinue and increments the matching PDSaveManager counter. AnimateOut
 * raises PopupClosed, which PixelDodgeUI uses to show its deferred game-over buttons, and resets
 * currentMessage to NO_MESSAGE.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupUI : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so it is null before this object's Awake has run, and the last instance
    /// to wake replaces any earlier one.
    /// </summary>
    public static PopupUI Instance;
    public Transform TUTORIAL_SWIPE;
    public Transform TUTORIAL_GOOD_STUFF;
    public Transform TUTORIAL_BAD_STUFF;
    public Transform TUTORIAL_CITY;
	public Transform TUTORIAL_DESERT;
	public Transform TUTORIAL_FOREST;
	public Transform TUTORIAL_MOUNTAIN;
	public Transform TUTORIAL_SPACE;
	public Transform TUTORIAL_UNIVERSAL;
	public Transform TUTORIAL_STARS;
	public Transform MESSAGE_UNLOCKED_MAP;

	// 1.3
	public Transform TUTORIAL_TEMPLE;
	public Transform TUTORIAL_JUNGLE;
	public Transform TUTORIAL_ABYSS;
	public Transform TUTORIAL_STADIUM;

    /// <summary>
    /// Read by ShowPopupContent and ContinueDelayed to pick a panel; once AnimateOut sets it to
    /// NO_MESSAGE, a further Continue changes nothing.
    /// </summary>
    public MessageType currentMessage;
    public MessageType possibleSecondMessage;

	public Image UnlockedMessageImage;
	public Sprite UnlockedMessageImageCity;
	public Sprite UnlockedMessageImageDesert;
	public Sprite UnlockedMessageImageForest;
	public Sprite UnlockedMessageImageMountain;
	public Sprite UnlockedMessageImageSpace;
	public Sprite UnlockedMessageImageTemple;
	public Sprite UnlockedMessageImageStadium;
	public Sprite UnlockedMessageImageJungle;
	public Sprite UnlockedMessageImageAbyss;
	public Sprite UnlockedMessageImageUniversal;

	public Button ButtonContinue;

    // Use this for initialization
    void Awake() {
        Instance = this;
    }

    public void Continue() {
        SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f, 1f);
        // Cancelling first means quick repeated presses schedule only one step, so a double tap
        // cannot skip a tutorial page.
        CancelInvoke("ContinueDelayed");
        Invoke("ContinueDelayed", 0.2f);
        
    }

    void ContinueDelayed() {
        // The swipe tutorial is three pages: SWIPE, then GOOD_STUFF, then BAD_STUFF. Only closing
        // the last page resumes the game and counts the tutorial as shown.
        if (currentMessage == MessageType.TUTORIAL_SWIPE) {
            TUTORIAL_SWIPE.gameObject.SetActive(false);
            TUTORIAL_GOOD_STUFF.gameObject.SetActive(true);
            currentMessage = MessageType.TUTORIAL_GOOD_STUFF;
		} else if(currentMessage == MessageType.TUTORIAL_GOOD_STUFF) {
			TUTORIAL_GOOD_STUFF.gameObject.SetActive(false);
			TUTORIAL_BAD_STUFF.gameObject.SetActive(true);
			currentMessage = MessageType.TUTORIAL_BAD_STUFF;
		} else if(currentMessage == MessageType.TUTORIAL_BAD_STUFF) {

			TUTORIAL_BAD_STUFF.gameObject.SetActive(false);
			AnimateOut();
			EndlessDodge.Instance.OnTutorialContinue();
			PDSaveManager.showedTutorialSwipe++;
		} else if(currentMessage == MessageType.TUTORIAL_STARS) {
			PDSaveManager.showedTutorialStars++;
			TUTORIAL_STARS.gameObject.SetActive(false);
			AnimateOut();
		} else if(currentMessage == MessageType.TUTORIAL_CITY) {
			TUTORIAL_CITY.gameObject.SetActive(false);
			AnimateOut();
			EndlessDodge.Instance.OnTutorialContinue();
			PDSaveManager.showedTutorialCity++;
		} else if(currentMessage == MessageType.TUTORIAL_DESERT) {
			TUTORIAL_DESERT.gameObject.SetActive(false);
			AnimateOut();
			EndlessDodge.Instance.OnTutorialContinue();
			PDSaveManager.showedTutorialDesert++;
		} else if(currentMessage == MessageType.TUTORIAL_FOREST) {
			TUTORIAL_FOREST.gameObject.SetActive(false);
			AnimateOut();
			EndlessDodge.Instance.OnTutorialContinue();
			PDSaveManager.showedTutorialForest++;
		} else if(currentMessage == MessageType.TUTORIAL_MOUNTAIN) {
			TUTORIAL_MOUNTAIN.gameObject.SetActive(false);
			AnimateOut();
			EndlessDodge.Instance.OnTutorialContinue();
			PDSaveManager.showedTutorialMountain++;
		} else if(currentMessage == MessageType.TUTORIAL_SPACE) {
			TUTORIAL_SPACE.gameObject.SetActive(false);
			AnimateOut();
			EndlessDodge.Instance.OnTutorialContinue();
			PDSaveManager.showedTutorialSpace++;
		} else if(currentMessage == MessageType.TUTORIAL_STADIUM) {
			TUTORIAL_STADIUM.gameObject.SetActive(false);
			AnimateOut();
			EndlessDodge.Instance.OnTutorialContinue();
			PDSaveManager.showedTutorialStadium++;
		} else if(currentMessage == MessageType.TUTORIAL_TEMPLE) {
			TUTORIAL_TEMPLE.gameObject.SetActive(false);
			AnimateOut();
			EndlessDodge.Instance.OnTutorialContinue();
			PDSaveManager.showedTutorialTemple++;
		} else if(currentMessage == MessageType.TUTORIAL_JUNGLE) {
			TUTORIAL_JUNGLE.gameObject.SetActive(false);
			AnimateOut();
			EndlessDodge.Instance.OnTutorialContinue();
			PDSaveManager.showedTutorialJungle++;
		} else if(currentMessage == MessageType.TUTORIAL_ABYSS) {
			TUTORIAL_ABYSS.gameObject.SetActive(false);
			AnimateOut();
			EndlessDodge.Instance.OnTutorialContinue();
			PDSaveManager.showedTutorialAbyss++;
		} else if(currentMessage == MessageType.TUTORIAL_UNIVERSAL) {
			TUTORIAL_UNIVERSAL.gameObject.SetActive(false);
			AnimateOut();
			EndlessDodge.Instance.OnTutorialContinue();
			PDSaveManager.showedTutorialUniversal++;
		} else if(currentMessage == MessageType.MESSAGE_UNLOCKED_MAP) {
			MESSAGE_UNLOCKED_MAP.gameObject.SetActive(false);
			AnimateOut();
		} 
    }

    /// <summary>
    /// The second message defaults to NO_MESSAGE, and currentMessage must be set before AnimateIn
    /// because ShowPopupContent chooses its panel from it.
    /// </summary>
    public void ShowMessage(MessageType message, MessageType possibleSecondMessage = MessageType.NO_MESSAGE) {
        currentMessage = message;
        this.possibleSecondMessage = possibleSecondMessage;
        AnimateIn();
    }

    void AnimateIn() {
        // Start triggering effects after animation
        GetComponent<Animator>().SetTrigger("show");
        ShowPopupContent();
		SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_popup, 1f, 1f);
	}

    void ShowPopupContent() {
		// The image shows the map after the current one, and ABYSS leads to the universal image;
		// maps not listed leave the sprite as it was. The continue button is focused whether or
		// not a controller is present.
		if(currentMessage == MessageType.MESSAGE_UNLOCKED_MAP) {
			MapController.MAP_NAME newlyUnlocked = MapController.MAP_NAME.UNDEFINED;

			switch (MapController.Instance.CurrentMap) {
				case MapController.MAP_NAME.SUNSET:
				UnlockedMessageImage.sprite = UnlockedMessageImageCity;
				newlyUnlocked = MapController.MAP_NAME.CITY;
				break;
				case MapController.MAP_NAME.CITY:
				UnlockedMessageImage.sprite = UnlockedMessageImageDesert;
				newlyUnlocked = MapController.MAP_NAME.DESERT;
				break;
				case MapController.MAP_NAME.DESERT:
				UnlockedMessageImage.sprite = UnlockedMessageImageForest;
				newlyUnlocked = MapController.MAP_NAME.FOREST;
				break;
				case MapController.MAP_NAME.FOREST:
				UnlockedMessageImage.sprite = UnlockedMessageImageMountain;
				newlyUnlocked = MapController.MAP_NAME.MOUNTAIN;
				break;
				case MapController.MAP_NAME.MOUNTAIN:
				UnlockedMessageImage.sprite = UnlockedMessageImageSpace;
				newlyUnlocked = MapController.MAP_NAME.SPACE;
				break;
				case MapController.MAP_NAME.SPACE:
				UnlockedMessageImage.sprite = UnlockedMessageImageStadium;
				newlyUnlocked = MapController.MAP_NAME.STADIUM;
				break;
				case MapController.MAP_NAME.STADIUM:
				UnlockedMessageImage.sprite = UnlockedMessageImageTemple;
				newlyUnlocked = MapController.MAP_NAME.TEMPLE;
				break;
				case MapController.MAP_NAME.TEMPLE:
				UnlockedMessageImage.sprite = UnlockedMessageImageJungle;
				newlyUnlocked = MapController.MAP_NAME.JUNGLE;
				break;
				case MapController.MAP_NAME.JUNGLE:
				UnlockedMessageImage.sprite = UnlockedMessageImageAbyss;
				newlyUnlocked = MapController.MAP_NAME.ABYSS;
				break;
				case MapController.MAP_NAME.ABYSS:
				UnlockedMessageImage.sprite = UnlockedMessageImageUniversal;
				newlyUnlocked = MapController.MAP_NAME.UNDEFINED;
				break;	

			}

			ButtonContinue.Select();

		}


		// GOOD_STUFF and BAD_STUFF have no case here; ContinueDelayed switches their panels on
		// directly as the swipe tutorial moves on.
		switch (currentMessage) {
        case MessageType.TUTORIAL_SWIPE:
            TUTORIAL_SWIPE.gameObject.SetActive(true);
            break;
        case MessageType.TUTORIAL_CITY:
            TUTORIAL_CITY.gameObject.SetActive(true);
            break;
		case MessageType.TUTORIAL_DESERT:
			TUTORIAL_DESERT.gameObject.SetActive(true);
			break;
		case MessageType.TUTORIAL_FOREST:
			TUTORIAL_FOREST.gameObject.SetActive(true);
			break;
		case MessageType.TUTORIAL_MOUNTAIN:
			TUTORIAL_MOUNTAIN.gameObject.SetActive(true);
			break;
		case MessageType.TUTORIAL_SPACE:
			TUTORIAL_SPACE.gameObject.SetActive(true);
			break;
		case MessageType.TUTORIAL_STADIUM:
			TUTORIAL_STADIUM.gameObject.SetActive(true);
			break;
		case MessageType.TUTORIAL_TEMPLE:
			TUTORIAL_TEMPLE.gameObject.SetActive(true);
			break;
		case MessageType.TUTORIAL_JUNGLE:
			TUTORIAL_JUNGLE.gameObject.SetActive(true);
			break;
		case MessageType.TUTORIAL_ABYSS:
			TUTORIAL_ABYSS.gameObject.SetActive(true);
			break;
		case MessageType.TUTORIAL_UNIVERSAL:
			TUTORIAL_UNIVERSAL.gameObject.SetActive(true);
			break;
		case MessageType.TUTORIAL_STARS:
			TUTORIAL_STARS.gameObject.SetActive(true);
			break;
		case MessageType.MESSAGE_UNLOCKED_MAP:
			MESSAGE_UNLOCKED_MAP.gameObject.SetActive(true);
			break;
		}
    }

    /// <summary>
    /// The "hide" trigger and PopupClosed come before currentMessage is cleared, so listeners run
    /// while the message is still recorded.
    /// </summary>
    void AnimateOut() {
        GetComponent<Animator>().SetTrigger("hide");
        EventManager.TriggerEvent("PopupClosed", new GameEventArg());
        currentMessage = MessageType.NO_MESSAGE;
    }

    public enum MessageType {
        /// <summary>
        /// NO_MESSAGE is first, so it has the value 0 and is the default for a field of this type.
        /// </summary>
        NO_MESSAGE,
        TUTORIAL_SWIPE,
        TUTORIAL_GOOD_STUFF,
        TUTORIAL_BAD_STUFF,
        TUTORIAL_CITY,
		TUTORIAL_DESERT,
		TUTORIAL_FOREST,
		TUTORIAL_MOUNTAIN,
		TUTORIAL_SPACE,
		TUTORIAL_UNIVERSAL,
		TUTORIAL_STARS,
		MESSAGE_UNLOCKED_MAP,

		// 1.3
		TUTORIAL_TEMPLE,
		TUTORIAL_JUNGLE,
		TUTORIAL_ABYSS,
		TUTORIAL_STADIUM
    }
}
