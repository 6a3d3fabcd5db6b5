using UnityEngine;
using System;
/// <summary>
/// Static in-memory copy of all persisted state. LoadData fills it from PlayerPrefs and SaveData
/// writes it back. Changes made between calls live only in memory.
/// </summary>
public class PDSaveManager
{
    /// <summary>
    /// These initializers are the first-run defaults. They reach PlayerPrefs only through the
    /// SaveData call inside LoadData on first run.
    /// </summary>
    public static bool isMap2Locked = true;
    public static bool isMap3Locked = true;
    public static bool isMap4Locked = true;
    public static bool isMap5Locked = true;
    public static bool isMap6Locked = true;
    public static bool isMap7Locked = true;
    public static bool isMap8Locked = true;
    public static bool isMap9Locked = true;
    public static bool isMap10Locked = true;
    public static bool isMapUniversalLocked = true;
    
    public static int Coins;
    public static int LastBackgroundId = 1;
    public static bool IsPlayingEndless = false;
    public static CharacterControl.CHARACTERS LastPlayer;
    public static DateTime dateLastSessionStart;
    public static DateTime dateLastFreeGift;
    public static int giftsAwarded = 0;
    public static int notificationEnabled = 1;
    public static int mute = 0;
    public static int sound = 0;
    public static int help = 0;
    public static int vibrateDisabled = 0;
    public static int loopsToMaps;
    public static int handicapLevel;
    public static int map1Stars;
    public static int map2Stars;
    public static int map3Stars;
    public static int map4Stars;
    public static int map5Stars;
    public static int map6Stars;
    public static int map7Stars;
    public static int map8Stars;
    public static int map9Stars;
    public static int map10Stars;
    public static int mapUniversalStars;
    public static float topTimeMapSunset;
    public static float topTimeMapCity;
    public static float topTimeMapDesert;
    public static float topTimeMapForest;
    public static float topTimeMapMountain;
    public static float topTimeMapSpace;
    public static float topTimeMapStadium;
    public static float topTimeMapTemple;
    public static float topTimeMapJungle;
    public static float topTimeMapAbyss;
    public static float topTimeMapUniversal;
    public static int showedTutorialSwipe;
    public static int showedTutorialCity;
    public static int showedTutorialDesert;
    public static int showedTutorialForest;
    public static int showedTutorialMountain;
    public static int showedTutorialSpace;
    public static int showedTutorialStadium;
    public static int showedTutorialTemple;
    public static int showedTutorialJungle;
    public static int showedTutorialAbyss;
    public static int showedTutorialUniversal;
    public static int showedTutorialStars;
    public static bool isRated;
    public static int gamesPlayedTotal;
    public static int charactersAwarded;
    public static int prizedUnlocked;
    public static int prizedCoinsTotal;
    public static int totalCoinsPurchased;
    public static int totalExpendedInPowerups;
    public static int totalExpendedInCharactersDirectly;
    public static int totalExpendedInGumballMachine;
    public static int currentMissionGoldCount;
    public static int winAPrizeTimesUsedTotal;
    public static int deflectedFireballs;
    public static int iceAndNoHits;
    /// <summary>
    /// The RUNTIME_ fields are neither saved nor loaded, so they start at 0 on every launch.
    /// </summary>
    public static int RUNTIME_OFFER_IAP_PRESENTED;
    public static int RUNTIME_GAMES_PLAYED;
    public static void LoadData()
    {
        // First run is detected by the absence of this key. SaveData runs before any field is
        // read, so the reads below return the initializer values (maps locked, LastBackgroundId 1,
        // notificationEnabled 1) instead of 0.
        if (!PlayerPrefs.HasKey("dateLastSessionStart"))
        {
            dateLastSessionStart = UnbiasedTime.Instance.Now();
            dateLastFreeGift = UnbiasedTime.Instance.Now();
            SaveData();
        }
        else
        {
            // Dates are kept as tick counts in strings because PlayerPrefs stores no long type.
            // Convert.ToInt64 throws if the stored text is not numeric.
            dateLastSessionStart = new DateTime(Convert.ToInt64(PlayerPrefs.GetString("dateLastSessionStart")));
            dateLastFreeGift = new DateTime(Convert.ToInt64(PlayerPrefs.GetString("dateLastFreeGift")));
        }

        // For a key missing from an existing save, GetInt returns 0, and 0 loads as false for the
        // bool fields. The field initializer is not used in that case.
        Coins = PlayerPrefs.GetInt("Coins");
        LastBackgroundId = PlayerPrefs.GetInt("LastBackgroundId");
        if (PlayerPrefs.HasKey("LastPlayer"))
        {
            // Parses the enum name written by SaveData, ignoring case. A stored name that is no
            // longer a member makes Enum.Parse throw.
            LastPlayer = (CharacterControl.CHARACTERS)Enum.Parse(typeof(CharacterControl.CHARACTERS), PlayerPrefs.GetString("LastPlayer"), true);
        }
        else
        {
            LastPlayer = CharacterControl.CHARACTERS.JERRY;
        }

        notificationEnabled = PlayerPrefs.GetInt("notificationEnabled");
        prizedUnlocked = PlayerPrefs.GetInt("prizedUnlocked");
        loopsToMaps = PlayerPrefs.GetInt("loopsToMaps");
        handicapLevel = PlayerPrefs.GetInt("handicapLevel");
        map1Stars = PlayerPrefs.GetInt("map1Stars");
        map2Stars = PlayerPrefs.GetInt("map2Stars");
        map3Stars = PlayerPrefs.GetInt("map3Stars");
        map4Stars = PlayerPrefs.GetInt("map4Stars");
        map5Stars = PlayerPrefs.GetInt("map5Stars");
        map6Stars = PlayerPrefs.GetInt("map6Stars");
        map7Stars = PlayerPrefs.GetInt("map7Stars");
        map8Stars = PlayerPrefs.GetInt("map8Stars");
        map9Stars = PlayerPrefs.GetInt("map9Stars");
        map10Stars = PlayerPrefs.GetInt("map10Stars");
        mapUniversalStars = PlayerPrefs.GetInt("mapUniversalStars");
        // Booleans are stored as 1 or 0. Any value other than 1 loads as unlocked.
        isMap2Locked = PlayerPrefs.GetInt("isMap2Locked") == 1;
        isMap3Locked = PlayerPrefs.GetInt("isMap3Locked") == 1;
        isMap4Locked = PlayerPrefs.GetInt("isMap4Locked") == 1;
        isMap5Locked = PlayerPrefs.GetInt("isMap5Locked") == 1;
        isMap6Locked = PlayerPrefs.GetInt("isMap6Locked") == 1;
        isMap7Locked = PlayerPrefs.GetInt("isMap7Locked") == 1;
        isMap8Locked = PlayerPrefs.GetInt("isMap8Locked") == 1;
        isMap9Locked = PlayerPrefs.GetInt("isMap9Locked") == 1;
        isMap10Locked = PlayerPrefs.GetInt("isMap10Locked") == 1;
        isMapUniversalLocked = PlayerPrefs.GetInt("isMapUniversalLocked") == 1;
        IsPlayingEndless = PlayerPrefs.GetInt("IsPlayingEndless") == 1;
        isRated = PlayerPrefs.GetInt("isRated") == 1;
        // Times are stored as whole hundredths: 1234 loads as 12.34.
        topTimeMapSunset = PlayerPrefs.GetInt("topTimeMapSunset") / 100f;
        topTimeMapCity = PlayerPrefs.GetInt("topTimeMapCity") / 100f;
        topTimeMapDesert = PlayerPrefs.GetInt("topTimeMapDesert") / 100f;
        topTimeMapForest = PlayerPrefs.GetInt("topTimeMapForest") / 100f;
        topTimeMapMountain = PlayerPrefs.GetInt("topTimeMapMountain") / 100f;
        topTimeMapSpace = PlayerPrefs.GetInt("topTimeMapSpace") / 100f;
        topTimeMapStadium = PlayerPrefs.GetInt("topTimeMapStadium") / 100f;
        topTimeMapTemple = PlayerPrefs.GetInt("topTimeMapTemple") / 100f;
        topTimeMapJungle = PlayerPrefs.GetInt("topTimeMapJungle") / 100f;
        topTimeMapAbyss = PlayerPrefs.GetInt("topTimeMapAbyss") / 100f;
        topTimeMapUniversal = PlayerPrefs.GetInt("topTimeMapUniversal") / 100f;
        showedTutorialCity = PlayerPrefs.GetInt("showedTutorialCity");
        showedTutorialDesert = PlayerPrefs.GetInt("showedTutorialDesert");
        showedTutorialForest = PlayerPrefs.GetInt("showedTutorialForest");
        showedTutorialMountain = PlayerPrefs.GetInt("showedTutorialMountain");
        showedTutorialSpace = PlayerPrefs.GetInt("showedTutorialSpace");
        showedTutorialStadium = PlayerPrefs.GetInt("showedTutorialStadium");
        showedTutorialTemple = PlayerPrefs.GetInt("showedTutorialTemple");
        showedTutorialJungle = PlayerPrefs.GetInt("showedTutorialJungle");
        showedTutorialAbyss = PlayerPrefs.GetInt("showedTutorialAbyss");
        showedTutorialSwipe = PlayerPrefs.GetInt("showedTutorialSwipe");
        showedTutorialUniversal = PlayerPrefs.GetInt("showedTutorialUniversal");
        showedTutorialStars = PlayerPrefs.GetInt("showedTutorialStars");
        currentMissionGoldCount = PlayerPrefs.GetInt("currentMissionGoldCount");
        gamesPlayedTotal = PlayerPrefs.GetInt("gamesPlayedTotal");
        charactersAwarded = PlayerPrefs.GetInt("charactersAwarded");
        prizedCoinsTotal = PlayerPrefs.GetInt("prizedCoinsTotal");
        // These keys must match SaveData's exactly, including "Mute" and "GiftsAwarded", which
        // differ from their field names.
        mute = PlayerPrefs.GetInt("Mute");
        vibrateDisabled = PlayerPrefs.GetInt("vibrateDisabled");
        sound = PlayerPrefs.GetInt("sound");
        help = PlayerPrefs.GetInt("help");
        giftsAwarded = PlayerPrefs.GetInt("GiftsAwarded");
        totalCoinsPurchased = PlayerPrefs.GetInt("totalCoinsPurchased");
        totalExpendedInCharactersDirectly = PlayerPrefs.GetInt("totalExpendedInCharactersDirectly");
        totalExpendedInPowerups = PlayerPrefs.GetInt("totalExpendedInPowerups");
        totalExpendedInGumballMachine = PlayerPrefs.GetInt("totalExpendedInGumballMachine");
        winAPrizeTimesUsedTotal = PlayerPrefs.GetInt("winAPrizeTimesUsedTotal");
        iceAndNoHits = PlayerPrefs.GetInt("iceAndNoHits");
        deflectedFireballs = PlayerPrefs.GetInt("deflectedFireballs");
    }

    /// <summary>
    /// Writes every persisted field from memory. On first run LoadData calls this before loading,
    /// so it stores the initializer values.
    /// </summary>
    public static void SaveData()
    {
        PlayerPrefs.SetInt("Coins", Coins);
        PlayerPrefs.SetInt("LastBackgroundId", LastBackgroundId);
        PlayerPrefs.SetInt("IsPlayingEndless", IsPlayingEndless ? 1 : 0);
        PlayerPrefs.SetString("LastPlayer", LastPlayer.ToString());
        PlayerPrefs.SetString("dateLastSessionStart", dateLastSessionStart.Ticks.ToString());
        PlayerPrefs.SetString("dateLastFreeGift", dateLastFreeGift.Ticks.ToString());
        PlayerPrefs.SetInt("GiftsAwarded", giftsAwarded);
        PlayerPrefs.SetInt("Mute", mute);
        PlayerPrefs.SetInt("vibrateDisabled", vibrateDisabled);
        PlayerPrefs.SetInt("sound", sound);
        PlayerPrefs.SetInt("help", help);
        PlayerPrefs.SetInt("notificationEnabled", notificationEnabled);
        PlayerPrefs.SetInt("prizedUnlocked", prizedUnlocked);
        PlayerPrefs.SetInt("loopsToMaps", loopsToMaps);
        PlayerPrefs.SetInt("handicapLevel", handicapLevel);
        PlayerPrefs.SetInt("isMap2Locked", isMap2Locked ? 1 : 0);
        PlayerPrefs.SetInt("isMap3Locked", isMap3Locked ? 1 : 0);
        PlayerPrefs.SetInt("isMap4Locked", isMap4Locked ? 1 : 0);
        PlayerPrefs.SetInt("isMap5Locked", isMap5Locked ? 1 : 0);
        PlayerPrefs.SetInt("isMap6Locked", isMap6Locked ? 1 : 0);
        PlayerPrefs.SetInt("isMap7Locked", isMap7Locked ? 1 : 0);
        PlayerPrefs.SetInt("isMap8Locked", isMap8Locked ? 1 : 0);
        PlayerPrefs.SetInt("isMap9Locked", isMap9Locked ? 1 : 0);
        PlayerPrefs.SetInt("isMap10Locked", isMap10Locked ? 1 : 0);
        PlayerPrefs.SetInt("isMapUniversalLocked", isMapUniversalLocked ? 1 : 0);
        PlayerPrefs.SetInt("map1Stars", map1Stars);
        PlayerPrefs.SetInt("map2Stars", map2Stars);
        PlayerPrefs.SetInt("map3Stars", map3Stars);
        PlayerPrefs.SetInt("map4Stars", map4Stars);
        PlayerPrefs.SetInt("map5Stars", map5Stars);
        PlayerPrefs.SetInt("map6Stars", map6Stars);
        PlayerPrefs.SetInt("map7Stars", map7Stars);
        PlayerPrefs.SetInt("map8Stars", map8Stars);
        PlayerPrefs.SetInt("map9Stars", map9Stars);
        PlayerPrefs.SetInt("map10Stars", map10Stars);
        PlayerPrefs.SetInt("mapUniversalStars", mapUniversalStars);
        // The cast truncates: 12.345 becomes 1234, so sub-hundredth precision is lost on each
        // save.
        PlayerPrefs.SetInt("topTimeMapSunset", (int)(topTimeMapSunset * 100));
        PlayerPrefs.SetInt("topTimeMapCity", (int)(topTimeMapCity * 100));
        PlayerPrefs.SetInt("topTimeMapDesert", (int)(topTimeMapDesert * 100));
        PlayerPrefs.SetInt("topTimeMapForest", (int)(topTimeMapForest * 100));
        PlayerPrefs.SetInt("topTimeMapMountain", (int)(topTimeMapMountain * 100));
        PlayerPrefs.SetInt("topTimeMapSpace", (int)(topTimeMapSpace * 100));
        PlayerPrefs.SetInt("topTimeMapStadium", (int)(topTimeMapStadium * 100));
        PlayerPrefs.SetInt("topTimeMapTemple", (int)(topTimeMapTemple * 100));
        PlayerPrefs.SetInt("topTimeMapJungle", (int)(topTimeMapJungle * 100));
        PlayerPrefs.SetInt("topTimeMapAbyss", (int)(topTimeMapAbyss * 100));
        PlayerPrefs.SetInt("topTimeMapUniversal", (int)(topTimeMapUniversal * 100));
        PlayerPrefs.SetInt("showedTutorialCity", showedTutorialCity);
        PlayerPrefs.SetInt("showedTutorialDesert", showedTutorialDesert);
        PlayerPrefs.SetInt("showedTutorialForest", showedTutorialForest);
        PlayerPrefs.SetInt("showedTutorialMountain", showedTutorialMountain);
        PlayerPrefs.SetInt("showedTutorialSpace", showedTutorialSpace);
        PlayerPrefs.SetInt("showedTutorialTemple", showedTutorialTemple);
        PlayerPrefs.SetInt("showedTutorialStadium", showedTutorialStadium);
        PlayerPrefs.SetInt("showedTutorialJungle", showedTutorialJungle);
        PlayerPrefs.SetInt("showedTutorialAbyss", showedTutorialAbyss);
        PlayerPrefs.SetInt("showedTutorialSwipe", showedTutorialSwipe);
        PlayerPrefs.SetInt("showedTutorialUniversal", showedTutorialUniversal);
        PlayerPrefs.SetInt("showedTutorialStars", showedTutorialStars);
        PlayerPrefs.SetInt("isRated", isRated ? 1 : 0);
        PlayerPrefs.SetInt("gamesPlayedTotal", gamesPlayedTotal);
        PlayerPrefs.SetInt("charactersAwarded", charactersAwarded);
        PlayerPrefs.SetInt("prizedCoinsTotal", prizedCoinsTotal);
        PlayerPrefs.SetInt("currentMissionGoldCount", currentMissionGoldCount);
        PlayerPrefs.SetInt("totalCoinsPurchased", totalCoinsPurchased);
        PlayerPrefs.SetInt("totalExpendedInCharactersDirectly", totalExpendedInCharactersDirectly);
        PlayerPrefs.SetInt("totalExpendedInPowerups", totalExpendedInPowerups);
        PlayerPrefs.SetInt("winAPrizeTimesUsedTotal", winAPrizeTimesUsedTotal);
        PlayerPrefs.SetInt("totalExpendedInGumballMachine", totalExpendedInGumballMachine);
        PlayerPrefs.SetInt("deflectedFireballs", deflectedFireballs);
        PlayerPrefs.SetInt("iceAndNoHits", iceAndNoHits);
        // Flushes to disk now rather than waiting for application quit.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Keeps the best result per map; fewer stars never overwrite more. A map_id of 0 (the default)
    /// or anything outside 1..10 updates the universal map. Only memory changes; SaveData must run
    /// to persist it.
    /// </summary>
    public static void SaveStarsIfMoreStars(int stars, int map_id = 0)
    {
        switch (map_id)
        {
            case 1:
                map1Stars = stars > map1Stars ? stars : map1Stars;
                break;
            case 2:
                map2Stars = stars > map2Stars ? stars : map2Stars;
                break;
            case 3:
                map3Stars = stars > map3Stars ? stars : map3Stars;
                break;
            case 4:
                map4Stars = stars > map4Stars ? stars : map4Stars;
                break;
            case 5:
                map5Stars = stars > map5Stars ? stars : map5Stars;
                break;
            case 6:
                map6Stars = stars > map6Stars ? stars : map6Stars;
                break;
            case 7:
                map7Stars = stars > map7Stars ? stars : map7Stars;
                break;
            case 8:
                map8Stars = stars > map8Stars ? stars : map8Stars;
                break;
            case 9:
                map9Stars = stars > map9Stars ? stars : map9Stars;
                break;
            case 10:
                map10Stars = stars > map10Stars ? stars : map10Stars;
                break;
            default:
                mapUniversalStars = stars > mapUniversalStars ? stars : mapUniversalStars;
                break;
        }
    }
}
