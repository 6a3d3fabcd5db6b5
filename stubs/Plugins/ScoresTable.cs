// Stand-in for the game's scores server (the table behind AWSManager): each player's best times by Facebook id,
// kept in scores.json under persistentDataPath, where other players' scores can be put by hand. A query is answered
// as a server answers over the network: after a round trip of game time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public static class ScoresTable
{
    static string FilePath => Path.Combine(Application.persistentDataPath, "scores.json");

    static Dictionary<string, Dictionary<string, int>> Load() => File.Exists(FilePath)
        ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, int>>>(File.ReadAllText(FilePath))
        : new Dictionary<string, Dictionary<string, int>>();

    public static void Put(string playerId, Dictionary<string, int> scores)
    {
        var table = Load();
        table[playerId] = scores;
        File.WriteAllText(FilePath, JsonSerializer.Serialize(table));
    }

    public static Dictionary<string, int> Get(string playerId) => Load().TryGetValue(playerId, out var scores) ? scores : null;

    public const float RoundTrip = 1f;

    /// <summary>The scores that the table holds of these players, answered after a round trip.</summary>
    public static void Query(IEnumerable<string> playerIds, Action<Dictionary<string, Dictionary<string, int>>> answer)
    {
        var ids = playerIds.ToList();
        Engine.After("ScoresTableRequest", RoundTrip, () => answer(Load().Where(entry => ids.Contains(entry.Key)).ToDictionary(entry => entry.Key, entry => entry.Value)));
    }
}
