/*
 * Holds spawn tuning for a run. Reset restores base values, then advances difficulty levels by a
 * number that depends on endless mode or the current map. LevelUpDifficulty advances one level per
 * recursive call and changes the spawn interval, spawn-count chances and missile speed at
 * particular levels. The class also maps survival time to a star count and records unlock attempts
 * in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelDifficulty  {

	public float TimeBetweenSpawns;
	public int ChanceSpawnMiscEffect;
	public int ChanceSpeedChange;
	public int ChanceDualSpawn;
	public int ChanceTripleSpawn;
	public int ChanceCuadripleSpawn;
	public int ChanceQuintupleSpawn;

	public MISC_SPAWNING CurrentMiscSpawningEffect;
	public List<Spawner> CurrentSidesSpawningEffect;
	public float CurrentMiscSpawningLast;
	public float TimeMiscSpawningEffectLasts;
	public float OngoingTimeMiscSpawningEffect;

	public float MissileSpeed;

	public int DifficultyLevel;
	public float DifficultyLevelJumpTime;

	public void Reset()
	{
		TimeBetweenSpawns = 1.5f;
		ChanceSpeedChange = 10;
		ChanceDualSpawn = 0;
		ChanceTripleSpawn = 0;
		ChanceCuadripleSpawn = 0;
		ChanceQuintupleSpawn = 0;

		CurrentMiscSpawningEffect = MISC_SPAWNING.NONE;
		TimeMiscSpawningEffectLasts = 8;
		OngoingTimeMiscSpawningEffect = 0;
		CurrentSidesSpawningEffect = null;

		ChanceSpawnMiscEffect = 10;

		MissileSpeed = 250;
		DifficultyLevel = 1;
		DifficultyLevelJumpTime = 5;
		// Endless mode climbs from level 1 to 31, leaving TimeBetweenSpawns at about 0.94 and
		// MissileSpeed at 510. CITY passes 0, which returns at once and keeps level 1. A map
		// missing from the switch also stays at level 1.
		if (PDSaveManager.IsPlayingEndless)
		{
			LevelUpDifficulty(30);
		}
		else
		{
			switch (MapController.Instance.CurrentMap)
			{
				case MapController.MAP_NAME.SUNSET:
					LevelUpDifficulty(-5);
					break;
				case MapController.MAP_NAME.CITY:
					LevelUpDifficulty(0);
					break;
				case MapController.MAP_NAME.DESERT:
					LevelUpDifficulty(5);
					break;
				case MapController.MAP_NAME.FOREST:
					LevelUpDifficulty(10);
					break;
				case MapController.MAP_NAME.MOUNTAIN:
					LevelUpDifficulty(15);
					break;
				case MapController.MAP_NAME.SPACE:
					LevelUpDifficulty(15);
					break;
				case MapController.MAP_NAME.STADIUM:
					LevelUpDifficulty(15);
					break;
				case MapController.MAP_NAME.TEMPLE:
					LevelUpDifficulty(20);
					break;
				case MapController.MAP_NAME.JUNGLE:
					LevelUpDifficulty(20);
					break;
				case MapController.MAP_NAME.ABYSS:
					LevelUpDifficulty(25);
					break;
			}
		}
	}

	public void LevelUpDifficulty(int times = 1)
	{
		// Values below 1 are added straight to the level with no tuning. SUNSET's -5 gives level
		// -4, and later level-ups to 0 and below change nothing because of the > 0 check.
		if (times < 1) { DifficultyLevel += times; return; }
		DifficultyLevel++;

		if (DifficultyLevel > 0)
		{
			//First time changes always
			if (DifficultyLevel == 2)
			{
				TimeBetweenSpawns = 1.0f;
			}
			//Each X seconds, the time between spawns is decremented too
			else if (DifficultyLevel % 5 == 0)
			{
				if (TimeBetweenSpawns > 0.2f)
				{
					TimeBetweenSpawns -= 0.01f;
				}

			}

			if (DifficultyLevel % 5 == 0)
			{
				if (ChanceSpeedChange < 50)
				{
					ChanceSpeedChange +=1;
				}
			}

			// Levels 2, 4, 6 and 8 set fixed chance tiers; for example, level 8 gives 20, 15, 10
			// and 5.
			if (DifficultyLevel == 2)
			{
				ChanceDualSpawn = 5;
			}
			else if (DifficultyLevel == 4)
			{
				ChanceDualSpawn = 10;
				ChanceTripleSpawn = 5;
			}
			else if (DifficultyLevel == 6)
			{
				ChanceDualSpawn = 15;
				ChanceTripleSpawn = 10;
				ChanceCuadripleSpawn = 5;
			}
			else if (DifficultyLevel == 8)
			{
				ChanceDualSpawn = 20;
				ChanceTripleSpawn = 15;
				ChanceCuadripleSpawn = 10;
				ChanceQuintupleSpawn = 5;
			}
			else
			{
				if (DifficultyLevel % 2 == 0)
				{
					if (ChanceDualSpawn < 30)
					{
						ChanceDualSpawn += 1;
					}
					if (ChanceTripleSpawn < 20)
					{
						ChanceTripleSpawn += 1;
					}
				}
				else if (DifficultyLevel % 4 == 0)
				{
					if (ChanceCuadripleSpawn < 10)
					{
						ChanceCuadripleSpawn += 1;
					}
					if (ChanceQuintupleSpawn < 5)
					{
						ChanceQuintupleSpawn += 1;
					}
				}

				// Every level above 0 outside 2, 4, 6 and 8 adds 10 to missile speed up to 800,
				// including level 1 reached by a level-up from 0.
				if (MissileSpeed < 800)
				{
					MissileSpeed += 10;
				}
			}
		}

		// Recursion depth equals times, one level per call.
		if (times > 1) { LevelUpDifficulty(times - 1); }
	}

	//Checks what is the next type of star to spawn and when to do so based on time alive
	public int GetNextStarToSpawn(float time)
	{
		float modifier = 0;

		// With modifier 0, the thresholds are 15, 30, 60, 150 and 300 seconds; for example, 75 s
		// returns 3.
		if (time >= 300 + modifier)
		{
			return 5;
		}
		else if (time >= 150 + modifier)
		{
			return 4;
		}
		else if (time >= 60 + modifier)
		{
			return 3;
		}
		else if (time >= 30 + modifier)
		{
			return 2;
		}
		else if (time >= 15 + modifier)
		{
			return 1;
		}
		else
		{
			return 0;
		}
	}

	//If the player gets 3 stars on this map, unlocks the next one (if it wasn't already unlocked)
	public void UnlockNextMapIfPossible(int stars)
	{
		MapController.MAP_NAME mapToUnlock = MapController.GetMapToUnlock(MapController.Instance.CurrentMap);

		// Does nothing when the next map is already unlocked.
		if (MapController.Instance.IsMapLocked(mapToUnlock))
		{
			if (stars >= 3)
			{
				MapController.MarkMapAsUnlocked(mapToUnlock);

				//Trigger this to display a little message
				EventManager.TriggerEvent("MapUnlocked", new MapUnlockedEvent() {id = (int)mapToUnlock == 0 ? 0 : MapController.GetMapId(mapToUnlock) });
			}
			else
			{
				if (MapController.Instance.IsMapLocked(mapToUnlock))
				{
					// Enum value 0 is counted under the JUMPER_MODE key. The first failed attempt
					// writes 1, and each later one adds 1.
					string map = (int)mapToUnlock == 0 ? "JUMPER_MODE" : mapToUnlock.ToString();
				
					if (PlayerPrefs.HasKey("TRIES_TO_UNLOCK_" + map))
					{ 
						PlayerPrefs.SetInt("TRIES_TO_UNLOCK_" + map, PlayerPrefs.GetInt("TRIES_TO_UNLOCK_" + map) + 1);
					}
					else
					{
						PlayerPrefs.SetInt("TRIES_TO_UNLOCK_" + map, 1);
					}
				}
			}
		}
	}

	#region Types
	public enum SPAWN_TYPE
	{
		SINGLE, DUAL, TRIPLE, CUADRUPLE, QUINTUPLE
	}

	public enum MISC_SPAWNING
	{
		ONE_SIDE, OPOSITE_SIDES, PAUSE, NONE
	}
	#endregion

}
