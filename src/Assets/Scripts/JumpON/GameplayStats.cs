/*
 * Listens to EventManager game events while enabled. It counts shields per game and coins by
 * source, and on game start, game over and map unlock it sends Tapjoy and Unity Analytics events.
 * It also checks saved star totals to unlock PlayServices achievements. OnEnable and OnDisable
 * register and remove the same seven handlers, so a disabled component receives nothing. Per-game
 * counters are zeroed at both game start and game over.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class GameplayStats : MonoBehaviour 
{
	int CoinsWonFromCofres;
	int CoinsWonFromGoldMushroom;
	int ShieldsUsed;

	private void OnEnable()
	{
		EventManager.StartListening("PDTimeChange", HandleTimeChange);
		EventManager.StartListening("PDCoinReceived", HandleCoinReceived);
		EventManager.StartListening("ShieldReceived", HandleShieldReceived);
		EventManager.StartListening("PDGameOver", HandleGameOver);
		EventManager.StartListening("PDGameStarted", HandleGameStarted);
		EventManager.StartListening ("PDGameContinued", HandleGameContinued);
		EventManager.StartListening("MapUnlocked", OnMapUnlocked);
	}

	private void OnDisable()
	{
		EventManager.StopListening("PDTimeChange", HandleTimeChange);
		EventManager.StopListening("PDCoinReceived", HandleCoinReceived);
		EventManager.StopListening("ShieldReceived", HandleShieldReceived);
		EventManager.StopListening("PDGameOver", HandleGameOver);
		EventManager.StopListening("PDGameStarted", HandleGameStarted);
		EventManager.StopListening ("PDGameContinued", HandleGameContinued);
		EventManager.StopListening("MapUnlocked", OnMapUnlocked);
	}

	/// <summary>
	/// An id of 0 stands for jumper mode, matching the id LevelDifficulty sends for enum value 0.
	/// Other ids are named through MapController.GetMapName. Negative ids send nothing.
	/// </summary>
	private void OnMapUnlocked(GameEventArg evt)
	{
		MapUnlockedEvent e = evt as MapUnlockedEvent;

		if (e.id >= 0)
		{
			string map = "JUMPER_MODE";
			if (e.id > 0) { map = MapController.GetMapName(e.id).ToString(); }

			TapjoyUnity.Tapjoy.TrackEvent("gameplay", 
				"world unlocked", 
				map,
				null,
				"games played so far",
				PDSaveManager.gamesPlayedTotal,
				null, 0,
				null, 0);

			// Failed attempts come from the TRIES_TO_UNLOCK_ key that
			// LevelDifficulty.UnlockNextMapIfPossible increments; the count is 0 when the key is
			// absent.
			int gamesPlayed = 0;
			if (PlayerPrefs.HasKey ("TRIES_TO_UNLOCK_" +  map))
			{
				gamesPlayed = PlayerPrefs.GetInt ("TRIES_TO_UNLOCK_" + map);
			}
				
			Analytics.CustomEvent("gameplayWorldUnlocked", new Dictionary<string, object>
				{
				{ "world", map }, 
				{ "gamesPlayed", PDSaveManager.gamesPlayedTotal },
				{ "gamesNeededToUnlock", gamesPlayed },
					{ "sessionsNeededToUnlock", PlayerPrefs.GetInt("SESSIONS_SO_FAR") }
				});
		}
	}

	private void HandleShieldReceived(GameEventArg evt) 
	{
		ShieldsUsed ++;
	}

	private void HandleGameStarted(GameEventArg evt)
	{
		// Incremented before tracking, so reported counts include the game just started.
		PDSaveManager.gamesPlayedTotal++;

		CoinsWonFromCofres = 0;
		CoinsWonFromGoldMushroom = 0;
		ShieldsUsed = 0;

		TapjoyUnity.Tapjoy.TrackEvent("gameplay", "game started", CharacterControl.Instance.CurrentCharacter.Type.ToString(), MapController.Instance.CurrentMap.ToString(), 1);
	}

	private void HandleGameContinued(GameEventArg evt)
	{
	}

	private void HandleGameOver(GameEventArg evt)
	{
		// One achievement depends on stars won in the current run. The next three require every
		// one of the ten saved map totals to reach 3, 4 or 5 stars. All checks run on every game
		// over.
		int stars = EndlessDodge.Instance.CurrentlyWonStars;
		if (stars >= 3)
		{
			PlayServices.Instance.UnlockAchievement(Achievements.ThreeMaries);
		}

		if (PDSaveManager.map1Stars >= 3 && 
			PDSaveManager.map2Stars >= 3 && 
            PDSaveManager.map3Stars >= 3 && 
            PDSaveManager.map4Stars >= 3 && 
            PDSaveManager.map5Stars >= 3 && 
            PDSaveManager.map6Stars >= 3 && 
            PDSaveManager.map7Stars >= 3 && 
            PDSaveManager.map8Stars >= 3 && 
            PDSaveManager.map9Stars >= 3 && 
            PDSaveManager.map10Stars >= 3)
		{
			PlayServices.Instance.UnlockAchievement(Achievements.Runner);
		}

		if (PDSaveManager.map1Stars >= 4 &&
			PDSaveManager.map2Stars >= 4 &&
			PDSaveManager.map3Stars >= 4 &&
			PDSaveManager.map4Stars >= 4 &&
			PDSaveManager.map5Stars >= 4 &&
			PDSaveManager.map6Stars >= 4 &&
			PDSaveManager.map7Stars >= 4 &&
			PDSaveManager.map8Stars >= 4 &&
			PDSaveManager.map9Stars >= 4 &&
			PDSaveManager.map10Stars >= 4)
		{
			PlayServices.Instance.UnlockAchievement(Achievements.MasterDodger);
		}

		if (PDSaveManager.map1Stars >= 5 &&
			PDSaveManager.map2Stars >= 5 &&
			PDSaveManager.map3Stars >= 5 &&
			PDSaveManager.map4Stars >= 5 &&
			PDSaveManager.map5Stars >= 5 &&
			PDSaveManager.map6Stars >= 5 &&
			PDSaveManager.map7Stars >= 5 &&
			PDSaveManager.map8Stars >= 5 &&
			PDSaveManager.map9Stars >= 5 &&
			PDSaveManager.map10Stars >= 5)
		{
			PlayServices.Instance.UnlockAchievement(Achievements.LegendaryDodger);
		}

		// Tapjoy gets the timer rounded and Analytics gets it floored; for example, 59.6 s is sent
		// as 60 and as 59.
		TapjoyUnity.Tapjoy.TrackEvent("gameplay", 
			"death", 
			CharacterControl.Instance.CurrentCharacter.Type.ToString(), 
			MapController.Instance.CurrentMap.ToString(), 
			"games played so far",
			PDSaveManager.gamesPlayedTotal,
			"time score",
			Mathf.RoundToInt(EndlessDodge.Instance.timer),
			"shields used",
			ShieldsUsed);

		// Cleared before the Analytics event, which does not use these counters.
		CoinsWonFromCofres = 0;
		CoinsWonFromGoldMushroom = 0;
		ShieldsUsed = 0;

		Analytics.CustomEvent("gameplayEnd", new Dictionary<string, object>
			{
				{ "mode", PDSaveManager.IsPlayingEndless == true ? "JUMPER_MODE" : "NORMAL_MODE" },
				{ "world", MapController.Instance.CurrentMap.ToString() }, 
				{ "character", CharacterControl.Instance.CurrentCharacter.Type.ToString() }, 
				{ "gamesPlayed", PDSaveManager.gamesPlayedTotal }, 
				{ "score", Mathf.FloorToInt(EndlessDodge.Instance.timer) }
			});
	}

	private void HandleTimeChange(GameEventArg evt) 
	{
		
	}

	private void HandleCoinReceived(GameEventArg evt) 
	{
		PDGameCoinEvent e = evt as PDGameCoinEvent;

		// Every source adds to the per-game total. Only COFRE and MUSHROOM also have counters of
		// their own, and STARS or any other source changes nothing else.
		EventTracker.CoinsPerGame += e.amount;

		if (e.source == "COFRE") 
		{
			CoinsWonFromCofres += e.amount;
		}
		else if (e.source == "MUSHROOM") 
		{
			CoinsWonFromGoldMushroom += e.amount;
		}
		else if (e.source == "STARS") 
		{

		}
	}
}
