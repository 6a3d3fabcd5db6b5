/*
 * Holds fixed identifier strings for achievements and leaderboards as read-only static properties.
 * It also maps the current map and play mode to the leaderboard that a score is submitted to.
 * PlayServices.ReportScore calls GetLeaderboardIdByMapName to choose that leaderboard.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

/// <summary>
/// Each property returns the same string literal on every call. The strings are neither looked up
/// nor checked here, so a changed value is sent to the game platform exactly as written.
/// </summary>
public static class Achievements
{
    /// <summary>
    /// Each property name is paired with exactly one literal.
    /// </summary>
    public static string TripUnknown
    {
        get
        {
            return "ACHIEVEMENT_ID_TRIP_UNKNOWN";
        }
    }

    public static string PortalTraveler
    {
        get
        {
            return "ACHIEVEMENT_ID_PORTAL_TRAVELER";
        }
    }

    public static string Jumper
    {
        get
        {
            return "ACHIEVEMENT_ID_JUMPER";
        }
    }

    public static string XDimension
    {
        get
        {
            return "ACHIEVEMENT_ID_X_DIMENSION";
        }
    }

    public static string The3Musketeers
    {
        get
        {
            return "ACHIEVEMENT_ID_THE_3_MUSKETEERS";
        }
    }

    public static string NiceSet
    {
        get
        {
            return "ACHIEVEMENT_ID_NICE_SET";
        }
    }

    public static string GreatTeam
    {
        get
        {
            return "ACHIEVEMENT_ID_GREAT_TEAM";
        }
    }

    public static string TheCollector
    {
        get
        {
            return "ACHIEVEMENT_ID_THE_COLLECTOR";
        }
    }

    public static string MoneyInThePocket
    {
        get
        {
            return "ACHIEVEMENT_ID_MONEY_IN_THE_POCKET";
        }
    }

    public static string GoldRush
    {
        get
        {
            return "ACHIEVEMENT_ID_GOLD_RUSH";
        }
    }

    public static string RichieRich
    {
        get
        {
            return "ACHIEVEMENT_ID_RICHIE_RICH";
        }
    }

    public static string Magnate
    {
        get
        {
            return "ACHIEVEMENT_ID_MAGNATE";
        }
    }

    public static string SocialDodger
    {
        get
        {
            return "ACHIEVEMENT_ID_SOCIAL_DODGER";
        }
    }

    public static string Documentalist
    {
        get
        {
            return "ACHIEVEMENT_ID_DOCUMENTALIST";
        }
    }

    public static string Explorer
    {
        get
        {
            return "ACHIEVEMENT_ID_EXPLORER";
        }
    }

    public static string Experienced
    {
        get
        {
            return "ACHIEVEMENT_ID_EXPERIENCED";
        }
    }

    public static string Wise
    {
        get
        {
            return "ACHIEVEMENT_ID_WISE";
        }
    }

    public static string Conqueror
    {
        get
        {
            return "ACHIEVEMENT_ID_CONQUEROR";
        }
    }

    public static string ThreeMaries
    {
        get
        {
            return "ACHIEVEMENT_ID_THREE_MARIES";
        }
    }

    public static string Runner
    {
        get
        {
            return "ACHIEVEMENT_ID_RUNNER";
        }
    }

    public static string MasterDodger
    {
        get
        {
            return "ACHIEVEMENT_ID_MASTER_DODGER";
        }
    }

    public static string LegendaryDodger
    {
        get
        {
            return "ACHIEVEMENT_ID_LEGENDARY_DODGER";
        }
    }

    public static string FrecuentFlyer
    {
        get
        {
            return "ACHIEVEMENT_ID_FRECUENT_FLYER";
        }
    }

    public static string Globetrotter
    {
        get
        {
            return "ACHIEVEMENT_ID_GLOBETROTTER";
        }
    }

    public static string Deflector
    {
        get
        {
            return "ACHIEVEMENT_ID_DEFLECTOR";
        }
    }

    public static string Protector
    {
        get
        {
            return "ACHIEVEMENT_ID_PROTECTOR";
        }
    }

    public static string ComeToDaddy
    {
        get
        {
            return "ACHIEVEMENT_ID_COME_TO_DADDY";
        }
    }

    public static string IceKing
    {
        get
        {
            return "ACHIEVEMENT_ID_ICE_KING";
        }
    }

    public static string ElectricGlitch
    {
        get
        {
            return "ACHIEVEMENT_ID_ELECTRIC_GLITCH";
        }
    }

    public static string EpicCharacter
    {
        get
        {
            return "ACHIEVEMENT_ID_EPIC_CHARACTER";
        }
    }

    public static string EpicParty
    {
        get
        {
            return "ACHIEVEMENT_ID_EPIC_PARTY";
        }
    }

    public static string AllSports
    {
        get
        {
            return "ACHIEVEMENT_ID_ALL_SPORTS";
        }
    }

    public static string SpookyFamily
    {
        get
        {
            return "ACHIEVEMENT_ID_SPOOKY_FAMILY";
        }
    }

    public static string KrakenTamer
    {
        get
        {
            return "ACHIEVEMENT_ID_KRAKEN_TAMER";
        }
    }

    public static string FootballSkills
    {
        get
        {
            return "ACHIEVEMENT_ID_FOOTBALL_SKILLS";
        }
    }

    public static string Scorer
    {
        get
        {
            return "ACHIEVEMENT_ID_SCORER";
        }
    }

    public static string QuarterbackLegend
    {
        get
        {
            return "ACHIEVEMENT_ID_QUARTERBACK_LEGEND";
        }
    }
}

/// <summary>
/// These strings are what ReportScore submits scores to, through GetLeaderboardIdByMapName.
/// </summary>
public static class Leaderboards
{
    /// <summary>
    /// Used for endless play and for any map that has no case of its own.
    /// </summary>
    public static string UniversalDodger
    {
        get
        {
            return "LEADERBOARD_ID_UNIVERSAL_DODGER";
        }
    }

    /// <summary>
    /// There is one board per map. Each is returned only by the matching case in
    /// GetLeaderboardIdByMapName.
    /// </summary>
    public static string SunsetBest
    {
        get
        {
            return "LEADERBOARD_ID_SUNSET_BEST";
        }
    }

    public static string CityBest
    {
        get
        {
            return "LEADERBOARD_ID_CITY_BEST";
        }
    }

    public static string DesertBest
    {
        get
        {
            return "LEADERBOARD_ID_DESERT_BEST";
        }
    }

    public static string ForestBest
    {
        get
        {
            return "LEADERBOARD_ID_FOREST_BEST";
        }
    }

    public static string MountainBest
    {
        get
        {
            return "LEADERBOARD_ID_MOUNTAIN_BEST";
        }
    }

    public static string SpaceBest
    {
        get
        {
            return "LEADERBOARD_ID_SPACE_BEST";
        }
    }

    public static string StadiumBest
    {
        get
        {
            return "LEADERBOARD_ID_STADIUM_BEST";
        }
    }

    public static string TempleBest
    {
        get
        {
            return "LEADERBOARD_ID_TEMPLE_BEST";
        }
    }

    public static string JungleBest
    {
        get
        {
            return "LEADERBOARD_ID_JUNGLE_BEST";
        }
    }

    public static string AbyssBest
    {
        get
        {
            return "LEADERBOARD_ID_ABYSS_BEST";
        }
    }

    /// <summary>
    /// The mode is checked before the map. For example, (DESERT, true) gives UniversalDodger and
    /// (DESERT, false) gives DesertBest.
    /// </summary>
    public static string GetLeaderboardIdByMapName(MapController.MAP_NAME map,bool isPlayingUniversal)
    {
        // Endless play always ranks on the universal board, whatever map is loaded.
        if (isPlayingUniversal)
        {
            return Leaderboards.UniversalDodger;
        }

        // Ten map names each map to their own board.
        switch (map)
        {
            case MapController.MAP_NAME.SUNSET:
                return Leaderboards.SunsetBest;
            case MapController.MAP_NAME.CITY:
                return Leaderboards.CityBest;
            case MapController.MAP_NAME.DESERT:
                return Leaderboards.DesertBest;
            case MapController.MAP_NAME.FOREST:
                return Leaderboards.ForestBest;
            case MapController.MAP_NAME.MOUNTAIN:
                return Leaderboards.MountainBest;
            case MapController.MAP_NAME.SPACE:
                return Leaderboards.SpaceBest;
            case MapController.MAP_NAME.STADIUM:
                return Leaderboards.StadiumBest;
            case MapController.MAP_NAME.TEMPLE:
                return Leaderboards.TempleBest;
            case MapController.MAP_NAME.JUNGLE:
                return Leaderboards.JungleBest;
            case MapController.MAP_NAME.ABYSS:
                return Leaderboards.AbyssBest;
            // Any MAP_NAME value without a case, such as one newly added to the enum, falls back
            // to the universal board instead of failing.
            default:
                return Leaderboards.UniversalDodger;
        }
    }
}
