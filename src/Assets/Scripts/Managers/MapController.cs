/*
 * Gives the ten worlds ids 1 to 10 and uses those ids to read and write each world's lock flag,
 * stars and best time in PDSaveManager's static fields. UNDEFINED, or the jumper flag, stands for
 * the universal mode. SetUpMap makes one world current by switching on only its scenery root and
 * taking its platform. Later calls (platform show and hide, the locked look, square triggers,
 * saving a top time) then act on that current world. Instance is set in Awake, so code that
 * reaches the controller through it needs the component to have woken first.
 */
using UnityEngine;

public class MapController : MonoBehaviour
{
	/// <summary>
	/// The numeric values matter: UNDEFINED is 0 and the worlds run 1 to 10 in this order, so Maps
	/// and Platforms hold a world at id - 1, e.g. DESERT is 3 and uses Maps[2].
	/// </summary>
	public enum MAP_NAME { UNDEFINED, SUNSET, CITY, DESERT, FOREST, MOUNTAIN, SPACE, STADIUM, TEMPLE, JUNGLE, ABYSS }

	/// <summary>
	/// Set unconditionally in Awake, so the last MapController to wake is the one other code
	/// reaches.
	/// </summary>
	public static MapController Instance;

	public MAP_NAME CurrentMap = MAP_NAME.SUNSET;
	public Transform CurrentPlatform;

	// One scenery root per world (SUNSET first) and its platform
	public Transform[] Maps;
	public Transform[] Platforms;

	public Material BWMaterial;
	public Material NormalMaterial;

	// Hazards hanging on the worlds
	public Spikes DesertSpikes;
	public CityWall[] CityWalls;
	public TempleWalls TempleWallControl;
	public Animator StadiumFireworks;
	public Rain JungleRain;

	void Awake()
	{
		Instance = this;
	}

	public static int GetMapId(MAP_NAME map)
	{
		return (int)map;
	}

	/// <summary>
	/// Ids outside 1 to 10 give UNDEFINED, e.g. 0 or 11; 7 gives STADIUM.
	/// </summary>
	public static MAP_NAME GetMapName(int id)
	{
		return id >= 1 && id <= 10 ? (MAP_NAME)id : MAP_NAME.UNDEFINED;
	}

	/// <summary>
	/// ABYSS, the last world, gives UNDEFINED; UNDEFINED itself (id 0) gives SUNSET, and SUNSET
	/// gives CITY.
	/// </summary>
	public static MAP_NAME GetMapToUnlock(MAP_NAME map)
	{
		return map == MAP_NAME.ABYSS ? MAP_NAME.UNDEFINED : GetMapName(GetMapId(map) + 1);
	}

	/// <summary>
	/// SUNSET has no flag here, so for it only the save runs; UNDEFINED clears the universal-mode
	/// flag.
	/// </summary>
	public static void MarkMapAsUnlocked(MAP_NAME map)
	{
		switch (map)
		{
			case MAP_NAME.CITY: PDSaveManager.isMap2Locked = false; break;
			case MAP_NAME.DESERT: PDSaveManager.isMap3Locked = false; break;
			case MAP_NAME.FOREST: PDSaveManager.isMap4Locked = false; break;
			case MAP_NAME.MOUNTAIN: PDSaveManager.isMap5Locked = false; break;
			case MAP_NAME.SPACE: PDSaveManager.isMap6Locked = false; break;
			case MAP_NAME.STADIUM: PDSaveManager.isMap7Locked = false; break;
			case MAP_NAME.TEMPLE: PDSaveManager.isMap8Locked = false; break;
			case MAP_NAME.JUNGLE: PDSaveManager.isMap9Locked = false; break;
			case MAP_NAME.ABYSS: PDSaveManager.isMap10Locked = false; break;
			case MAP_NAME.UNDEFINED: PDSaveManager.isMapUniversalLocked = false; break;
		}
		PDSaveManager.SaveData();
	}

	public bool IsMapLocked(MAP_NAME map, bool isJumper = false)
	{
		// The jumper flag overrides map, so any world asked with isJumper reports the universal
		// lock; SUNSET reaches the default and reads as unlocked.
		if (isJumper || map == MAP_NAME.UNDEFINED) return PDSaveManager.isMapUniversalLocked;
		switch (map)
		{
			case MAP_NAME.CITY: return PDSaveManager.isMap2Locked;
			case MAP_NAME.DESERT: return PDSaveManager.isMap3Locked;
			case MAP_NAME.FOREST: return PDSaveManager.isMap4Locked;
			case MAP_NAME.MOUNTAIN: return PDSaveManager.isMap5Locked;
			case MAP_NAME.SPACE: return PDSaveManager.isMap6Locked;
			case MAP_NAME.STADIUM: return PDSaveManager.isMap7Locked;
			case MAP_NAME.TEMPLE: return PDSaveManager.isMap8Locked;
			case MAP_NAME.JUNGLE: return PDSaveManager.isMap9Locked;
			case MAP_NAME.ABYSS: return PDSaveManager.isMap10Locked;
			default: return false;
		}
	}

	public int GetMapStars(MAP_NAME map, bool isJumper = false)
	{
		if (isJumper || map == MAP_NAME.UNDEFINED) return PDSaveManager.mapUniversalStars;
		switch (map)
		{
			case MAP_NAME.SUNSET: return PDSaveManager.map1Stars;
			case MAP_NAME.CITY: return PDSaveManager.map2Stars;
			case MAP_NAME.DESERT: return PDSaveManager.map3Stars;
			case MAP_NAME.FOREST: return PDSaveManager.map4Stars;
			case MAP_NAME.MOUNTAIN: return PDSaveManager.map5Stars;
			case MAP_NAME.SPACE: return PDSaveManager.map6Stars;
			case MAP_NAME.STADIUM: return PDSaveManager.map7Stars;
			case MAP_NAME.TEMPLE: return PDSaveManager.map8Stars;
			case MAP_NAME.JUNGLE: return PDSaveManager.map9Stars;
			// ABYSS, the only world without its own case, is read here, as is any unlisted value.
			default: return PDSaveManager.map10Stars;
		}
	}

	public float GetTopTime(MAP_NAME map, bool isJumper = false)
	{
		// UNDEFINED gives the universal time only while endless mode is playing; otherwise it is
		// replaced by CurrentMap, so the current world's time comes back.
		if (isJumper || (map == MAP_NAME.UNDEFINED && PDSaveManager.IsPlayingEndless)) return PDSaveManager.topTimeMapUniversal;
		if (map == MAP_NAME.UNDEFINED) map = CurrentMap;
		switch (map)
		{
			case MAP_NAME.SUNSET: return PDSaveManager.topTimeMapSunset;
			case MAP_NAME.CITY: return PDSaveManager.topTimeMapCity;
			case MAP_NAME.DESERT: return PDSaveManager.topTimeMapDesert;
			case MAP_NAME.FOREST: return PDSaveManager.topTimeMapForest;
			case MAP_NAME.MOUNTAIN: return PDSaveManager.topTimeMapMountain;
			case MAP_NAME.SPACE: return PDSaveManager.topTimeMapSpace;
			case MAP_NAME.STADIUM: return PDSaveManager.topTimeMapStadium;
			case MAP_NAME.TEMPLE: return PDSaveManager.topTimeMapTemple;
			case MAP_NAME.JUNGLE: return PDSaveManager.topTimeMapJungle;
			default: return PDSaveManager.topTimeMapAbyss;
		}
	}

	/// <summary>
	/// Overwrites without comparing and does not call SaveData, so the caller decides whether the
	/// time is a new best and when to persist it; in endless mode the current world plays no part.
	/// </summary>
	public void SaveTopTime(float time)
	{
		if (PDSaveManager.IsPlayingEndless)
		{
			PDSaveManager.topTimeMapUniversal = time;
			return;
		}
		switch (CurrentMap)
		{
			case MAP_NAME.SUNSET: PDSaveManager.topTimeMapSunset = time; break;
			case MAP_NAME.CITY: PDSaveManager.topTimeMapCity = time; break;
			case MAP_NAME.DESERT: PDSaveManager.topTimeMapDesert = time; break;
			case MAP_NAME.FOREST: PDSaveManager.topTimeMapForest = time; break;
			case MAP_NAME.MOUNTAIN: PDSaveManager.topTimeMapMountain = time; break;
			case MAP_NAME.SPACE: PDSaveManager.topTimeMapSpace = time; break;
			case MAP_NAME.STADIUM: PDSaveManager.topTimeMapStadium = time; break;
			case MAP_NAME.TEMPLE: PDSaveManager.topTimeMapTemple = time; break;
			case MAP_NAME.JUNGLE: PDSaveManager.topTimeMapJungle = time; break;
			case MAP_NAME.ABYSS: PDSaveManager.topTimeMapAbyss = time; break;
		}
	}

	/// <summary>
	/// Expects one of the ten worlds, since the index is id - 1; every other scenery root is
	/// switched off, e.g. CITY leaves only Maps[1] active.
	/// </summary>
	public void SetUpMap(MAP_NAME map)
	{
		CurrentMap = map;
		for (int i = 0; i < Maps.Length; i++)
		{
			Maps[i].gameObject.SetActive(i == GetMapId(map) - 1);
		}
		// HidePlatform and ShowPlatform act on this reference, so they need SetUpMap to have run
		// first.
		CurrentPlatform = Platforms[GetMapId(map) - 1];
		if (map == MAP_NAME.JUNGLE)
		{
			JungleRain.MakeRain();
		}
	}

	public void HidePlatform()
	{
		CurrentPlatform.gameObject.SetActive(false);
	}

	public void ShowPlatform()
	{
		CurrentPlatform.gameObject.SetActive(true);
	}

	public void ShowMapAsLocked()
	{
		SetMapMaterial(BWMaterial);
	}

	public void RemoveMapLockedState()
	{
		SetMapMaterial(NormalMaterial);
	}

	private void SetMapMaterial(Material material)
	{
		// The true argument includes inactive children, so hidden parts of the world take the
		// material too.
		foreach (SpriteRenderer s in Maps[GetMapId(CurrentMap) - 1].GetComponentsInChildren<SpriteRenderer>(true))
		{
			s.material = material;
		}
	}

	public MAP_NAME GetRandomMapForJump()
	{
		// The int Range excludes 11, so the result is a world from 1 to 10 and never UNDEFINED.
		return GetMapName(Random.Range(1, 11));
	}

	public void TriggerMoveToSquare(Vector2 previous, Vector2 current)
	{
		// Only DESERT and CITY react to a move; on CITY each wall whose StaySquare equals the
		// square just entered rises, so walls sharing a square rise together.
		if (CurrentMap == MAP_NAME.DESERT)
		{
			DesertSpikes.Reset(current);
		}
		else if (CurrentMap == MAP_NAME.CITY)
		{
			foreach (CityWall cw in CityWalls)
			{
				if (cw.StaySquare == current)
				{
					cw.AnimateUp();
				}
			}
		}
	}

	public void ShowStadiumFireworks()
	{
		// The object is switched on first so its Animator is active when the show trigger is set.
		StadiumFireworks.gameObject.SetActive(true);
		StadiumFireworks.SetTrigger("show");
	}
}
