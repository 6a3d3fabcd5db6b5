/*
 * Holds gameplay counters as static fields shared across the program and mirrors them to
 * PlayerPrefs under keys equal to the field names. Load seeds PlayerPrefs by calling Save when the
 * "CoinsPerGame" key is absent, then reads each saved key back into its field. ResetGameStats
 * zeroes the per-game counters while the totals keep accumulating, and Save writes the current
 * values out. Fields are plain statics, so every caller reads and writes the same values with no
 * synchronisation.
 */
using UnityEngine;

public class EventTracker : MonoBehaviour
{

    public static int TotalCoinsPickedUp;
    public static int CoinsPerGame;
    public static int PortalsPerGame;
    public static int MissionsCompleted;
    public static int BestTime;
    public static int DodgeMovesTotal;
    public static int DodgeMovesPerGame;
    public static int HeartsPickedTotal;
    /// <summary>
    /// Neither Save nor Load touches this, so it lives only in memory and is zeroed by
    /// ResetGameStats.
    /// </summary>
    public static int HeartsPickedPerGame;
    /// <summary>
    /// Like HeartsPickedPerGame, it is not persisted and is cleared by ResetGameStats.
    /// </summary>
    public static int HeartsLostPerGame;
    public static int HeartsLostTotal;
    public static int PortalsMissedTotal;
    public static int PortalsUsedTotal;
    public static int CoinsNotPickedPerGame;
    public static int CoinsNotPickedTotal;
    public static int VideosPlayedTotal;
    public static int ContinuesUsed;
    public static int ContinuesPresented;
    public static int VideosPlayedForCoins;
    public static int CharactersWonByPrize;
    public static int WinPrizePresented;
    public static int WinPrizeLost;
    public static int WinPrizeWin;
    public static int VideosPlayedForDoubleCoinFreeGift;
    public static int VideosPlayedForDoubleCoinQuest;
    public static int TotalTimePlayed;
    public static int CharactersPurchased;
    public static int ShareUsed;
    public static int LastPlayedTime;

    /// <summary>
    /// Zeroes the six per-game counters in memory only. Save must run afterwards for the zeroes to
    /// reach PlayerPrefs.
    /// </summary>
    public static void ResetGameStats()
    {
        CoinsPerGame = 0;
        PortalsPerGame = 0;
        DodgeMovesPerGame = 0;
        HeartsPickedPerGame = 0;
        HeartsLostPerGame = 0;
        CoinsNotPickedPerGame = 0;
    }

    public static void ReportCharacterPlayed(string chr)
    {
    }

    /// <summary>
    /// Per-game reporting runs before totals.
    /// </summary>
    public static void ReportAll()
    {
        ReportPerGame();
        ReportTotals();
    }

    public static void ReportPerGame()
    {
    }

    public static void ReportTotals()
    {
    }

    /// <summary>
    /// Writes every field except HeartsPickedPerGame and HeartsLostPerGame. PlayerPrefs.SetInt
    /// buffers in memory until Unity flushes on PlayerPrefs.Save or a normal quit.
    /// </summary>
    public static void Save()
    {
        PlayerPrefs.SetInt("TotalCoinsPickedUp", TotalCoinsPickedUp);
        PlayerPrefs.SetInt("CoinsPerGame", CoinsPerGame);
        PlayerPrefs.SetInt("PortalsPerGame", PortalsPerGame);
        PlayerPrefs.SetInt("MissionsCompleted", MissionsCompleted);
        PlayerPrefs.SetInt("BestTime", BestTime);
        PlayerPrefs.SetInt("DodgeMovesTotal", DodgeMovesTotal);
        PlayerPrefs.SetInt("DodgeMovesPerGame", DodgeMovesPerGame);
        PlayerPrefs.SetInt("HeartsPickedTotal", HeartsPickedTotal);
        PlayerPrefs.SetInt("HeartsLostTotal", HeartsLostTotal);
        PlayerPrefs.SetInt("PortalsMissedTotal", PortalsMissedTotal);
        PlayerPrefs.SetInt("PortalsUsedTotal", PortalsUsedTotal);
        PlayerPrefs.SetInt("CoinsNotPickedPerGame", CoinsNotPickedPerGame);
        PlayerPrefs.SetInt("CoinsNotPickedTotal", CoinsNotPickedTotal);
        PlayerPrefs.SetInt("VideosPlayedTotal", VideosPlayedTotal);
        PlayerPrefs.SetInt("ContinuesUsed", ContinuesUsed);
        PlayerPrefs.SetInt("ContinuesPresented", ContinuesPresented);
        PlayerPrefs.SetInt("VideosPlayedForCoins", VideosPlayedForCoins);
        PlayerPrefs.SetInt("CharactersWonByPrize", CharactersWonByPrize);
        PlayerPrefs.SetInt("WinPrizePresented", WinPrizePresented);
        PlayerPrefs.SetInt("WinPrizeLost", WinPrizeLost);
        PlayerPrefs.SetInt("WinPrizeWin", WinPrizeWin);
        PlayerPrefs.SetInt("VideosPlayedForDoubleCoinFreeGift", VideosPlayedForDoubleCoinFreeGift);
        PlayerPrefs.SetInt("VideosPlayedForDoubleCoinQuest", VideosPlayedForDoubleCoinQuest);
        PlayerPrefs.SetInt("TotalTimePlayed", TotalTimePlayed);
        PlayerPrefs.SetInt("CharactersPurchased", CharactersPurchased);
        PlayerPrefs.SetInt("ShareUsed", ShareUsed);
        PlayerPrefs.SetInt("LastPlayedTime", LastPlayedTime);
    }

    public static void Load()
    {
        // "CoinsPerGame" acts as the "never saved" marker. On first run Save writes the current
        // field values, which are zero unless already changed, so every key exists before it is
        // read.
        if (!PlayerPrefs.HasKey("CoinsPerGame"))
        {
            Save();
        }
        // Overwrites the in-memory values, so counts gathered before Load are lost unless Save ran
        // first.
        TotalCoinsPickedUp = PlayerPrefs.GetInt("TotalCoinsPickedUp");
        CoinsPerGame = PlayerPrefs.GetInt("CoinsPerGame");
        PortalsPerGame = PlayerPrefs.GetInt("PortalsPerGame");
        MissionsCompleted = PlayerPrefs.GetInt("MissionsCompleted");
        BestTime = PlayerPrefs.GetInt("BestTime");
        DodgeMovesTotal = PlayerPrefs.GetInt("DodgeMovesTotal");
        DodgeMovesPerGame = PlayerPrefs.GetInt("DodgeMovesPerGame");
        HeartsPickedTotal = PlayerPrefs.GetInt("HeartsPickedTotal");
        HeartsLostTotal = PlayerPrefs.GetInt("HeartsLostTotal");
        PortalsMissedTotal = PlayerPrefs.GetInt("PortalsMissedTotal");
        PortalsUsedTotal = PlayerPrefs.GetInt("PortalsUsedTotal");
        CoinsNotPickedPerGame = PlayerPrefs.GetInt("CoinsNotPickedPerGame");
        CoinsNotPickedTotal = PlayerPrefs.GetInt("CoinsNotPickedTotal");
        VideosPlayedTotal = PlayerPrefs.GetInt("VideosPlayedTotal");
        ContinuesUsed = PlayerPrefs.GetInt("ContinuesUsed");
        ContinuesPresented = PlayerPrefs.GetInt("ContinuesPresented");
        VideosPlayedForCoins = PlayerPrefs.GetInt("VideosPlayedForCoins");
        CharactersWonByPrize = PlayerPrefs.GetInt("CharactersWonByPrize");
        WinPrizePresented = PlayerPrefs.GetInt("WinPrizePresented");
        WinPrizeLost = PlayerPrefs.GetInt("WinPrizeLost");
        WinPrizeWin = PlayerPrefs.GetInt("WinPrizeWin");
        VideosPlayedForDoubleCoinFreeGift = PlayerPrefs.GetInt("VideosPlayedForDoubleCoinFreeGift");
        VideosPlayedForDoubleCoinQuest = PlayerPrefs.GetInt("VideosPlayedForDoubleCoinQuest");
        TotalTimePlayed = PlayerPrefs.GetInt("TotalTimePlayed");
        CharactersPurchased = PlayerPrefs.GetInt("CharactersPurchased");
        ShareUsed = PlayerPrefs.GetInt("ShareUsed");
        LastPlayedTime = PlayerPrefs.GetInt("LastPlayedTime");
    }

}
