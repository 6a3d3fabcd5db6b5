/*
 * Drives the main menu's world picker and its side panels. CurrentWorldModeSelected holds 1 to 10
 * for the regular maps and 11 for endless mode, which is shown on the SPACE map with the portal
 * active. The arrow handlers cycle 1 through 10, then 11, then back to 1. They write the choice to
 * PDSaveManager.LastBackgroundId before SetWorldAndMode sets up the map, lock state and stars. The
 * star display ends in CheckFacebookLeader, which also reruns when scores arrive through
 * EventManager, so the leader badge follows the selection. A shared ButtonLock on
 * PixelDodgeManager keeps arrow and start presses from overlapping.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class MainMenuUI : MonoBehaviour {

	/// <summary>
	/// 1 to 10 select a regular map; 11 selects endless mode, whose scores are read under the
	/// "JUMPER" key.
	/// </summary>
	public int CurrentWorldModeSelected = 1;
	public Transform Stars;
	/// <summary>
	/// Set by CheckMapLockedState; TapToStart refuses to start while it is true.
	/// </summary>
	private bool IsMapLocked = false;

	public Transform StartButton;
	public Transform LockedMessage;

	public Sprite StarOff;
	public Sprite StarOn;

	public Transform MenuPortal;

	public Text user_id_text;

	public Transform FacebookLeader;
	public Image FacebookLeaderAvatar;

	/// <summary>
	/// The listener added here is removed in OnDisable, so score updates only reach the menu while
	/// it is enabled.
	/// </summary>
	void OnEnable()
	{
        EventManager.StartListening("AWSScoresRetrieved", AWSScoresRetrieved);
	}

    void OnDisable()
    {
        EventManager.StopListening("AWSScoresRetrieved", AWSScoresRetrieved);
    }

	void Start ()
	{
		// Runs first so the world is chosen and its map set up before the character and music
		// start.
		SetWorldAndMode(true);
		CharacterControl.Instance.InstanciateCharacterPrefab(PDSaveManager.LastPlayer, Vector3.zero);
		SoundController.Instance.StopGameplayMusic ();
		SoundController.Instance.PlayMenuMusic ();
		// The flag is cleared after use, so the store opens only on the first menu start after it
		// was set.
		if(CoreServices.Instance.OpenStoreOnStartMainMenu)
		{
			PixelDodgeManager.Instance.StoreUI.IsReturningFromUpgradeBanner = true;
			PixelDodgeManager.Instance.ShowStoreDelayed();
			CoreServices.Instance.OpenStoreOnStartMainMenu = false;
		}
		user_id_text.text = "UID: "+PlayServices.Instance.GetUserId();
		CheckFacebookLeader();
	}

	void AWSScoresRetrieved(GameEventArg evt)
	{
		CheckFacebookLeader();
	}

	/// <summary>
	/// Finds the highest score for the selected world among the player and their friends and shows
	/// that person's avatar. The player's own top time, rounded, is the first candidate if it is
	/// above zero. A friend replaces the leader only with a score above zero and strictly above the
	/// current one, so ties keep the earlier holder. Example: the player has 42.6, which rounds to
	/// 43; a friend with 40 is skipped and a friend with 50 becomes leader.
	/// </summary>
	void CheckFacebookLeader()
	{
		// Without both a loaded friends list and a profile, the badge is hidden.
		if(FacebookController.Instance.FacebookFriends != null && FacebookController.Instance.MyProfile != null)
		{
			FacebookUser facebookLeader = null;
			int leaderScore = 0;
			bool isPlayer = false;

			if(FacebookController.Instance.MyProfile != null)
			{
				// Mode 11 compares against the endless top time; regular worlds use the top time
				// of the map currently set up.
				if(CurrentWorldModeSelected == 11)
				{
					leaderScore = Mathf.RoundToInt(MapController.Instance.GetTopTime(MapController.MAP_NAME.UNDEFINED, true));
				}
				else
				{
					leaderScore = Mathf.RoundToInt(MapController.Instance.GetTopTime(MapController.Instance.CurrentMap, false));
				}
				if(leaderScore > 0)
				{
					facebookLeader = FacebookController.Instance.MyProfile;
					isPlayer = true;
				}
			}

			Debug.Log("FACEBOOK LEADER CHECK 2: " + FacebookController.Instance.FacebookFriends.Count);
			foreach(FacebookUser friend in FacebookController.Instance.FacebookFriends)
			{
				Debug.Log ("FACEBOOK LEADER CHECK 2.0");
				if(friend.Scores != null)
				{
					Debug.Log ("FACEBOOK LEADER CHECK 2.1");
					// Endless scores are stored under "JUMPER"; regular worlds use the map name
					// for the selected number.
					if(CurrentWorldModeSelected == 11)
					{
						if(friend.Scores.ContainsKey("JUMPER") && friend.Scores["JUMPER"] > 0)
						{
							if(facebookLeader == null || friend.Scores["JUMPER"] > leaderScore)
							{
								facebookLeader = friend;
								leaderScore = friend.Scores["JUMPER"];
								isPlayer = false;
							}
						}
					}
					else
					{
						if(friend.Scores.ContainsKey(MapController.GetMapName(CurrentWorldModeSelected).ToString()))
						{
							if(friend.Scores[MapController.GetMapName(CurrentWorldModeSelected).ToString()] > 0 && (facebookLeader == null || friend.Scores[MapController.GetMapName(CurrentWorldModeSelected).ToString()] > leaderScore))
							{								
								facebookLeader = friend;
								leaderScore = friend.Scores[MapController.GetMapName(CurrentWorldModeSelected).ToString()];
								isPlayer = false;
							}
						}
					}
				}
			}

			Debug.Log("FACEBOOK LEADER FOUND: " + (facebookLeader != null));
			// A leader without a loaded picture hides the badge, the same as having no leader.
			if(facebookLeader != null && facebookLeader.texturePicture != null)
			{
				// The sprite spans the whole texture with a centred pivot.
				FacebookLeaderAvatar.sprite = Sprite.Create(facebookLeader.texturePicture, new Rect(0, 0, facebookLeader.texturePicture.width, facebookLeader.texturePicture.height), new Vector2(0.5f, 0.5f));
				FacebookLeader.gameObject.SetActive(true);
			}
			else
			{
				FacebookLeader.gameObject.SetActive(false);
			}
		}
		else
		{
			FacebookLeader.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// With doInitialize false, it only rebuilds from PDSaveManager.LastBackgroundId, so callers
	/// must store the new id first. With true, on menu start, it restores the last world. Once per
	/// world, it also moves the selection one step forward to a newly unlocked world that has no
	/// stars yet. A PlayerPrefs key per world makes this jump happen only the first time.
	/// </summary>
	void SetWorldAndMode(bool doInitialize = false)
	{
		int mapId = PDSaveManager.LastBackgroundId;

		if(doInitialize)
		{
			CurrentWorldModeSelected = PDSaveManager.LastBackgroundId;

			if(PDSaveManager.IsPlayingEndless)
			{
				MenuPortal.gameObject.SetActive(true);
				mapId = MapController.GetMapId(MapController.MAP_NAME.SPACE);
				CurrentWorldModeSelected = 11;
			}
			else
			{
				MapController.MAP_NAME nextMap = MapController.GetMapName(mapId + 1);
				// The successor of world 10 is endless mode, so its lock and stars are queried
				// with the second argument true.
				bool nextMapIsJumper = mapId == 10;

				// Example: the last world is 4, world 5 is unlocked with 0 stars and has no
				// FORCED_WORLD key yet. The selection becomes 5 and the key is set, so a later
				// start does not jump forward again.
				if(!MapController.Instance.IsMapLocked(nextMap, nextMapIsJumper) && MapController.Instance.GetMapStars(nextMap, nextMapIsJumper) == 0)
				{
					if(mapId == 10)
					{
						if(!PlayerPrefs.HasKey("FORCED_WORLD_JUMPER"))
						{
							CurrentWorldModeSelected ++;
							PlayerPrefs.SetInt("FORCED_WORLD_JUMPER", 1);
						}
					}
					else
					{
						if(!PlayerPrefs.HasKey("FORCED_WORLD_" + nextMap))
						{
							CurrentWorldModeSelected ++;
							PlayerPrefs.SetInt("FORCED_WORLD_" + nextMap, 1);
						}
					}
				}

				mapId = CurrentWorldModeSelected;
				// Stepping past 10 lands on endless mode, shown on the SPACE map.
				if(CurrentWorldModeSelected > 10)
				{
					PDSaveManager.IsPlayingEndless = true;
					MenuPortal.gameObject.SetActive(true);
					mapId = MapController.GetMapId(MapController.MAP_NAME.SPACE);
					CurrentWorldModeSelected = 11;
				}
			}
		}
		// Persisted so the next menu start and the arrow handlers resume from this world.
		PDSaveManager.LastBackgroundId = mapId;

		MapController.Instance.SetUpMap(MapController.GetMapName(mapId));
		CheckMapLockedState(MapController.GetMapName(mapId));
		SetMapStats();
	}

	/// <summary>
	/// For a locked world, it puts the black-and-white material on the portal and every child
	/// sprite, hides the start button and shows the locked message. For an unlocked world, it
	/// restores the normal material and reverses each of these.
	/// </summary>
	void CheckMapLockedState(MapController.MAP_NAME map)
	{
		if(MapController.Instance.IsMapLocked(map, PDSaveManager.IsPlayingEndless)) {
			MapController.Instance.ShowMapAsLocked();
			IsMapLocked = true;
			StartButton.gameObject.SetActive(false);
			LockedMessage.gameObject.SetActive(true);
			MenuPortal.GetComponent<SpriteRenderer>().material = MapController.Instance.BWMaterial;
			foreach(SpriteRenderer s in MenuPortal.GetComponentsInChildren<SpriteRenderer>())
            {
				s.material = MapController.Instance.BWMaterial;
			}
		}
		else
		{
			MenuPortal.GetComponent<SpriteRenderer>().material = MapController.Instance.NormalMaterial;
			foreach(SpriteRenderer s in MenuPortal.GetComponentsInChildren<SpriteRenderer>())
            {
				s.material = MapController.Instance.NormalMaterial;
			}
			MapController.Instance.RemoveMapLockedState();
			IsMapLocked = false;
			LockedMessage.gameObject.SetActive(false);
			StartButton.gameObject.SetActive(true);
		}
	}

    void Update()
	{
        // Escape quits only in the Main game state and does nothing in any other state.
        if(PixelDodgeManager.Instance.gameState == PDGameState.Main)
        {
            if(Input.GetKey("escape")){
                Application.Quit();
            }
        }
	}

    /// <summary>
    /// External Events
    /// </summary>
	public void NextMap()
	{
		// A press takes the shared ButtonLock, which RemoveButtonLock releases after
		// BUTTON_LOCK_TIME. The map change waits BUTTON_TOGGLE_ANIM_TIME. Both methods are called
		// by name through Invoke, so renaming them breaks this without a compile error.
		if(!PixelDodgeManager.Instance.ButtonLock)
		{
			PixelDodgeManager.Instance.ButtonLock = true;
			Invoke("RemoveButtonLock", PixelDodgeManager.BUTTON_LOCK_TIME);
			SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f);
			Invoke("NextMapDelayed", PixelDodgeManager.BUTTON_TOGGLE_ANIM_TIME);
		}
	}

	/// <summary>
	/// Steps forward: endless wraps to world 1, 10 moves on to endless mode on SPACE, and anything
	/// else goes to the next number. Each branch writes LastBackgroundId because
	/// SetWorldAndMode(false) reads it.
	/// </summary>
	private void NextMapDelayed()
	{
		int mapId = CurrentWorldModeSelected;
		mapId += 1;

		if(PDSaveManager.IsPlayingEndless)
		{
			mapId = 1;
			PDSaveManager.IsPlayingEndless = false;
			CurrentWorldModeSelected = 1;
			MenuPortal.gameObject.SetActive(false);
			PDSaveManager.LastBackgroundId = mapId;
		}
		else if(mapId > 10)
		{
			PDSaveManager.IsPlayingEndless = true;
			mapId = MapController.GetMapId(MapController.MAP_NAME.SPACE);
			MenuPortal.gameObject.SetActive(true);
			CurrentWorldModeSelected = 11;
			PDSaveManager.IsPlayingEndless = true;
			PDSaveManager.LastBackgroundId = mapId;
		}
		else
		{
			PDSaveManager.LastBackgroundId = mapId;
			CurrentWorldModeSelected += 1;
			MapController.Instance.SetUpMap(MapController.GetMapName(mapId));
		}

		SetWorldAndMode(false);
		MapArrowClickedCallback();
	}

	private void RemoveButtonLock()
	{
		PixelDodgeManager.Instance.ButtonLock = false;
	}

	public void PreviousMap()
	{
		if(!PixelDodgeManager.Instance.ButtonLock)
		{
			PixelDodgeManager.Instance.ButtonLock = true;
			Invoke("RemoveButtonLock", PixelDodgeManager.BUTTON_LOCK_TIME);
			SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f);
			Invoke("PreviousMapDelayed", PixelDodgeManager.BUTTON_TOGGLE_ANIM_TIME);
		}
	}

	/// <summary>
	/// Sends a one-time analytics event on the first arrow click ever, then marks the world now
	/// shown as visited in PlayerPrefs. Once endless mode and every name in MAP_NAME are marked,
	/// the "ALL" event is sent on this click and on each later one.
	/// </summary>
	private void MapArrowClickedCallback()
	{
		if(!PlayerPrefs.HasKey("mainWorldArrowsClicked_FIRST")) {
			PlayerPrefs.SetInt("mainWorldArrowsClicked_FIRST", 1);
			Analytics.CustomEvent(
				"mainWorldArrowsClicked_FIRST",
				new Dictionary<string, object>
				{
					{ "gamesPlayed", PDSaveManager.gamesPlayedTotal },
					{ "session", PlayerPrefs.GetInt("SESSIONS_SO_FAR") },
					{ "sessionTime", Mathf.FloorToInt(CoreServices.Instance.SessionTime) }
				}
			);
		}

		// Endless mode is recorded as "JUMPER", matching the score key used for it.
		string mapName = PDSaveManager.IsPlayingEndless ? "JUMPER" : MapController.Instance.CurrentMap.ToString();
		if(!PlayerPrefs.HasKey("mainWorldArrowsClicked_" + mapName))
		{
			PlayerPrefs.SetInt("mainWorldArrowsClicked_" + mapName, 1);
		}

		if(PlayerPrefs.HasKey("mainWorldArrowsClicked_JUMPER"))
		{
			bool allMapsCheck = true;
			foreach(string map in Enum.GetNames(typeof(MapController.MAP_NAME)))
			{
				if(!PlayerPrefs.HasKey("mainWorldArrowsClicked_" + map))
				{
					allMapsCheck = false;
				}
			}
			if(allMapsCheck)
			{
				Analytics.CustomEvent(
					"mainWorldArrowsClicked_ALL",
					new Dictionary<string, object>
					{
						{ "gamesPlayed", PDSaveManager.gamesPlayedTotal },
						{ "session", PlayerPrefs.GetInt("SESSIONS_SO_FAR") },
						{ "sessionTime", Mathf.FloorToInt(CoreServices.Instance.SessionTime) }
					}
				);
			}
		}
	}

	/// <summary>
	/// Steps backward: endless goes to world 10, below 1 wraps to endless mode, and anything else
	/// goes to the previous number. For example, from world 1 the id becomes 0, so the selection
	/// becomes 11.
	/// </summary>
	void PreviousMapDelayed()
	{
		int mapId = CurrentWorldModeSelected;
		mapId -= 1;

		if(PDSaveManager.IsPlayingEndless)
		{
			mapId = 10;
			MenuPortal.gameObject.SetActive(false);
			PDSaveManager.IsPlayingEndless = false;
			PDSaveManager.LastBackgroundId = mapId;
			CurrentWorldModeSelected = mapId;
		}
		else if(mapId < 1)
		{
			mapId = MapController.GetMapId(MapController.MAP_NAME.SPACE);
			PDSaveManager.LastBackgroundId = mapId;
			MenuPortal.gameObject.SetActive(true);
			PDSaveManager.IsPlayingEndless = true;
			CurrentWorldModeSelected = 11;
		}
		else
		{
			PDSaveManager.LastBackgroundId = mapId;
			CurrentWorldModeSelected -= 1;
		}

		SetWorldAndMode(false);
		MapArrowClickedCallback();
	}

	public void TapToStart()
	{
		// Starts only when the world is unlocked and no other press holds ButtonLock. The portal
		// is hidden and the map's lock overlay cleared before StartGame.
		if(!IsMapLocked && !PixelDodgeManager.Instance.ButtonLock)
		{
			PixelDodgeManager.Instance.ButtonLock = true;
			Invoke("RemoveButtonLock", PixelDodgeManager.BUTTON_LOCK_TIME);

			ResetMainMenuEffects();
			MapController.Instance.RemoveMapLockedState();
			PixelDodgeManager.Instance.StartGame();
			if(BannerSystem.Instance != null)
			{
				BannerSystem.Instance.EarnCoinsUsed = false;
			}
		}
	}

	/// <summary>
	/// Endless mode uses the universal star count, and regular worlds use the current map's stars.
	/// Zero stars hides the row. Otherwise, the first mapStars of the five children of Stars get
	/// StarOn and show their first child, and the rest get StarOff. For example, 3 stars lights
	/// children 0 to 2. Stars needs at least five children.
	/// </summary>
	private void SetMapStats()
	{
		int mapStars = 0;
		float topTime = 0;
		if(PDSaveManager.IsPlayingEndless)
		{
			mapStars = PDSaveManager.mapUniversalStars;
			topTime = MapController.Instance.GetTopTime(MapController.MAP_NAME.UNDEFINED, true);
		}
		else
		{
			topTime = MapController.Instance.GetTopTime(MapController.Instance.CurrentMap);
			mapStars = MapController.Instance.GetMapStars(MapController.Instance.CurrentMap);
		}
		if(mapStars == 0)
		{
			Stars.gameObject.SetActive(false);
		}
		else
		{
			Stars.gameObject.SetActive(true);
			for(int i = 1; i <= 5; i++)
			{
				if(i <= mapStars)
				{
					Stars.GetChild(i-1).GetComponent<Image>().sprite = StarOn;
					Stars.GetChild(i-1).GetChild(0).gameObject.SetActive(true);
				}
				else
				{
					Stars.GetChild(i-1).GetComponent<Image>().sprite = StarOff;
					Stars.GetChild(i-1).GetChild(0).gameObject.SetActive(false);
				}
			}
		}
		// Ends by refreshing the leader badge, so every world change updates it.
		CheckFacebookLeader();
	}

	public void SendEmail()
	{
		// Opens the default mail client with no recipient and an escaped subject.
		Application.OpenURL("mailto:?subject=" + System.Uri.EscapeDataString("Pixel Dodgers support"));
	}

	/// <summary>
	/// Also called by TapToStart before the game starts.
	/// </summary>
	public void ResetMainMenuEffects()
	{
		MenuPortal.gameObject.SetActive(false);
	}
}
